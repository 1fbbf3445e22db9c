/*
 * Implements IChnlManager for the Hykb channel. It builds the game and redeem page addresses, runs
 * a remote partner check on installed apps, answers version checks from the local force-update
 * flag, and validates redeem codes with a signed form post. Redeemed kinds live in _redeem_set.
 * The constructor loads that set from PlayerPrefs, and each newly accepted kind is written back,
 * so IsRedeem and GetGoods also reflect codes redeemed in earlier sessions. Network replies come
 * back through NetworkTool callbacks, are parsed from JSON and reported once to the caller's
 * event; on failure the event gets false and a message looked up in HykbRecodes.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HykbManager : IChnlManager 
{
    /// <summary>
    /// The address is built by placing the app id given to the constructor into a fixed pattern.
    /// </summary>
    public string GameUrl { get { return string.Format("https://m.3839.com/a/{0}.htm", _app_id); } }
    public string RedeemUrl { get { return "https://m.3839.com/article/900804.htm"; } }

    /// <summary>
    /// Redeeming is offered only when the configuration holds at least one Hykb redeem entry.
    /// </summary>
    public bool CanRedeem { get { return TribeMaster.Conf.ConfManager.Instance.HykbRedeems.Count > 0; } }
    /// <summary>
    /// Answers from the in-memory set: kinds loaded at construction plus kinds added by successful
    /// code checks since then.
    /// </summary>
    public bool IsRedeem(int kind) { return _redeem_set.Contains(kind); }

    // 兑换获得的商品列表
    public List<int> GetGoods()
    {
        // Goods of every redeemed entry are concatenated, so two redeemed entries sharing a goods
        // id yield that id twice; with nothing redeemed the list is empty.
        List<int> goods = new List<int>();

        var enumer = TribeMaster.Conf.ConfManager.Instance.HykbRedeems.Values.GetEnumerator();
        while(enumer.MoveNext())
        {
            var item = enumer.Current;
            if (_redeem_set.Contains(item.kind))
                goods.AddRange(item.goods);
        }

        return goods;
    }

    public HykbManager(string app_id, IChnlHandler chnl_handler)
    {
        _app_id = app_id;
        _chnl_handler = chnl_handler;
        // The set must exist before LoadRedeemInfo runs, because that method fills it in place.
        _redeem_set = new HashSet<int>();

        LoadRedeemInfo();
    }

    // 合作方检测
    public void CoprCheck(ChnlCoprEvent copr_event)
    {
        // 请求地址
        string url = "https://huodong3.3839.com/qudao/kuaibao/api.php?gid=" + _app_id;

        // The request is started on the handler's Behaviour, and its success flag and body are
        // passed to CoprCheckBack along with the caller's event.
        NetworkTool.AsyncGet(_chnl_handler.Behaviour, url, delegate(bool flag, string data)
        {
            CoprCheckBack(flag, data, copr_event);
        });
    }

    // 版本检测
    public void VersCheck(ChnlVersEvent vers_event)
    {
        // 直接返回强制更新标识
        if (vers_event != null)
            vers_event(InfoControl.Instance.ForceUpd);
    }

    // 兑换检测
    /// <summary>
    /// code 码
    /// </summary>
    public void CodeCheck(string code, ChnlCodeEvent code_event)
    {
        // 某汇 兑换码检测
        var conf = TribeMaster.Conf.ConfManager.Instance;
        string ident = conf.ShowInfos["HykbRIdent"];
        string secure = conf.ShowInfos["HykbRSecure"];
        // The same int timestamp goes into the ts field and into the signed string, so both carry
        // one value.
        int ts = (int)DatetmTool.TimeStamp();

        StringBuilder sb = new StringBuilder();
        // The signed input is the fixed prefix, the timestamp, a bar, the code and a dollar sign;
        // for ts 1000 and code ABC it is "#kb21000|ABC$", and its MD5 becomes the token field.
        sb.Append("#kb2").Append(ts).Append("|").Append(code).Append("$");

        // 请求 url 地址
        string url = "http://huodong.4399.com/hykb/admincdkey/codesapi.php";

        WWWForm form = new WWWForm();
        form.AddField("ac", "checkkey");
        form.AddField("ts", ts);
        form.AddField("key", code);
        form.AddField("gid", ident);
        form.AddField("secure", secure);
        form.AddField("device", DeviceTool.UniqueCode());
        form.AddField("token", SecretTool.Md5Encrypt(sb.ToString()));

        // The reply is handled in CodeCheckBack, which reports to the caller's event.
        NetworkTool.AsyncPost(_chnl_handler.Behaviour, url, form, delegate (bool flag, string data)
        {
            CodeCheckBack(flag, data, code_event);
        });
    }

    // 兑换码存储 key
    private const string _redeem_save = "HykbRedeem";
    // 兑换信息
    private HashSet<int> _redeem_set;
    // 当前应用
    private string _app_id;
    // 渠道子类
    private IChnlHandler _chnl_handler;

    // 加载兑换信息
    private void LoadRedeemInfo()
    {
        try
        {
            // With nothing saved yet, the set stays empty.
            if(PlayerPrefs.HasKey(_redeem_save))
            {
                string data = PlayerPrefs.GetString(_redeem_save);
                   
                // The stored JSON array is decoded straight into _redeem_set; any exception is
                // logged and does not stop construction.
                TribeMaster.Base.HashCodeTool.Decode(MiniJson.jsonDecode(data) as ArrayList, _redeem_set);
            }
        }
        catch(Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    // 存储兑换信息
    private void SaveRedeemInfo()
    {
        try
        {
            // The whole set is encoded and overwrites the stored value each time, so the saved
            // data matches the set at the moment of saving.
            string data = MiniJson.jsonEncode(TribeMaster.Base.HashCodeTool.Encode(_redeem_set));

            PlayerPrefs.SetString(_redeem_save, data);
            // Save writes the preferences out right away, so a new redeem is kept even if the app
            // closes soon after.
            PlayerPrefs.Save();
        }
        catch(Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    // 合作方检测响应
    private void CoprCheckBack(bool flag, string data, ChnlCoprEvent copr_event)
    {
        // A failed request, or an exception while parsing or checking, falls through to reporting
        // false at the end.
        if(flag)
        {
            try
            {
                List<string> expected_list = new List<string>();
                List<string> unwanted_list = new List<string>();
                ParseCoprCheck(data, ref expected_list, ref unwanted_list);

                int find_idx;
                // Use is allowed when an expected list exists and none of its apps is found;
                // otherwise it is allowed if an undesirable app is found with a positive index.
                // Example: expected [a] with a found, then undesirable [b] found at index 2, ends
                // true.
                bool isAllowed = false; // 默认不能使用

                // 存在期望列表：其中的应用都不存在才可使用
                if (expected_list.Count > 0)
                {
                    // Starts as allowed and is cleared as soon as any expected app is found (index
                    // 0 or more).
                    isAllowed = true;
                    foreach (var app in expected_list)
                    {
                        find_idx = SystemTool.CheckApp(app);
                        if (find_idx >= 0) { isAllowed = false; break;}
                    }
                }

                // 反之，非期望列表里有即可
                if(false == isAllowed)
                {
                    // Reached when the expected list is empty or one of its apps was found.
                    foreach (var app in unwanted_list)
                    {
                        find_idx = SystemTool.CheckApp(app);
                        if (find_idx > 0) { isAllowed = true; break; }
                    }
                }

                if (copr_event != null)
                    copr_event(isAllowed);
                // Returning here skips the false report below, so the event fires exactly once.
                return;
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        if (copr_event != null)
            copr_event(false);
    }

    // 兑换码检测响应
    private void CodeCheckBack(bool flag, string data, ChnlCodeEvent code_event)
    {
        if(flag)
        {
            try
            {
                // kind stays -1 unless the reply maps to a configured entry, and -1 is what the
                // event receives on every rejection.
                string msg; int kind = -1;
                int code = ParseCodeCheck(data, out msg);

                // 在兑换列表中：找到对应
                bool dest = (code == 100);
                // Only code 100 is an acceptance; then the first configured entry whose name
                // equals msg supplies the kind.
                if(dest)
                {
                    // code == 100 时，msg == 获取的兑换商品
                    var enumer = TribeMaster.Conf.ConfManager.Instance.HykbRedeems.Values.GetEnumerator();
                    while(enumer.MoveNext())
                    {
                        var item = enumer.Current;
                        if(item.name == msg)
                        {
                            kind = item.kind;
                            break;
                        }
                    }

                    // 没有这种种类
                    if (kind < 0) { code = 3; dest = false;  msg = GetMsgByCode("RedeemCheck", code); }
                    // 已经存在该兑换种类
                    else if (_redeem_set.Contains(kind))
                    {
                        // An already held kind is rejected as code 2, and the entry name is passed
                        // as a format argument to that message template.
                        code = 2; dest = false; msg = GetMsgByCode("RedeemCheck", code, msg);
                    }
                    // kind: 前面已处理
                    else 
                    {
                        // A new kind is added and saved at once, then the message for code 100 is
                        // reported with dest true.
                        _redeem_set.Add(kind);
                        SaveRedeemInfo();

                        msg = GetMsgByCode("RedeemCheck", code);
                    }
                }

                // 不在兑换列表中
                else
                {
                    // Any other server code is passed unchanged to the message lookup.
                    msg = GetMsgByCode("RedeemCheck", code);
                }

                if (code_event != null)
                    code_event(dest, kind, msg);
                return;
            }
            catch(Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        // A failed request or an exception reports kind -1 with the message for code 1.
        if (code_event != null)
            code_event(false, -1, GetMsgByCode("RedeemCheck", 1));
    }

    // 合作方检测解析 - 仅携带有效包名列表
    private void ParseCoprCheck(
        string data, 
        ref List<string> expected_list,
        ref List<string> unwanted_list)
    {
        // Empty data leaves both lists empty, which CoprCheckBack reports as not allowed.
        if (string.IsNullOrEmpty(data)) return;

        Hashtable table = MiniJson.jsonDecode(data) as Hashtable;

        // 期望列表
        if (table.ContainsKey("expected"))
        {
            // Either key may be absent; each element is kept in its string form.
            ArrayList expected = table["expected"] as ArrayList;
            for(int i = 0; i < expected.Count; i++)
            {
                expected_list.Add(expected[i].ToString());
            }
        }

        // 非期望列表
        if (table.ContainsKey("undesirable"))
        {
            ArrayList unwanted = table["undesirable"] as ArrayList;
            for (int i = 0; i < unwanted.Count; i++)
            {
                unwanted_list.Add(unwanted[i].ToString());
            }
        }
    }

    // 兑换码检测解析
    private int ParseCodeCheck(string data, out string msg)
    {
        // An empty body, a body that is not a JSON object, or a missing code key all yield code 0
        // with an empty msg, which CodeCheckBack treats as a non-100 result.
        msg = string.Empty;
        int code = 0;

        if (string.IsNullOrEmpty(data))
            return code;

        Hashtable table = MiniJson.jsonDecode(data) as Hashtable;
        if (table == null)
            return code;

        // The code goes through ToString before int.Parse, so either a JSON number or a numeric
        // string is accepted; a non-numeric value throws to the caller's catch.
        code = !table.ContainsKey("code") ? 0 : int.Parse(table["code"].ToString());
        msg = !table.ContainsKey("msg") ? string.Empty : table["msg"].ToString();

        return code;
    }

    // 根据 key 和 code 获取消息
    private string GetMsgByCode(string key, int code)
    {
        // default value
        string msg = "Unknown Error";

        // Calls with only a key and a code bind to this overload; both the key group and the code
        // must exist in HykbRecodes, otherwise the fixed fallback text is returned.
        var conf = TribeMaster.Conf.ConfManager.Instance;
        if (false == conf.HykbRecodes.ContainsKey(key))
            return msg;

        if (false == conf.HykbRecodes[key].ContainsKey(code))
            return msg;

        return conf.HykbRecodes[key][code].msg;
    }

    // 根据 key 和 code 获取消息（附带附加参数）
    private string GetMsgByCode(string key, int code, params object[] args)
    {
        // default value
        string msg = "Unknown Error";

        var conf = TribeMaster.Conf.ConfManager.Instance;
        if (false == conf.HykbRecodes.ContainsKey(key))
            return msg;

        if (false == conf.HykbRecodes[key].ContainsKey(code))
            return msg;

        // args fill the placeholders in the stored text; for example, a template with {0} and the
        // argument Gift puts Gift in place of {0}.
        return string.Format(conf.HykbRecodes[key][code].msg, args);
    }
}
