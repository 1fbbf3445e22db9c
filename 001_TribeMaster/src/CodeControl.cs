using UnityEngine;

/// <summary>
/// Activation by code: an item is paid once the code entered matches the first length letters of
/// the MD5 of its pay key, the game name and the secret key. The paid state is kept in PlayerPrefs
/// under the item's save key.
/// </summary>
public class CodeControl : PayControl
{
    private int _length;
    private string _name;
    private string _key;

    public void Init(int length, string name, string key)
    {
        Init();
        _length = length;
        _name = name;
        _key = key;
    }

    public override void AddData(int id, string save_key, string pay_key)
    {
        _data_dict[id] = new PayData(id, PlayerPrefs.GetString(save_key) == "1", save_key, pay_key);
    }

    public void Pay(int id, string code)
    {
        PayData data = GetData(id);
        if (data == null || code != SecretTool.Md5Encrypt(data.PayKey + _name + _key).Substring(0, _length))
        {
            DoCallback(id, PayResult.PayError);
            return;
        }

        data.IsPay = true;
        PlayerPrefs.SetString(data.SaveKey, "1");
        PlayerPrefs.Save();
        DoCallback(id, PayResult.Success);
    }
}
