using UnityEngine;
using UnityEngine.Events;

public class ChnlHandler : MonoBehaviour,
    IChnlHandler
{
    #region 静态属性

    /**
     * 渠道处理对象
     */

    static public ChnlHandler Instance;

    #endregion

    #region 属性变量

    /**
     * 渠道控制对象
     */

    private IChnlControl _control;

    /**
     * 渠道管理对象
     */

    private IChnlManager _manager;

    #endregion

    #region 构造方法

    #endregion

    #region 属性变量

    /**
     * 控制对象
     */

    public IChnlControl Control
    {
        get { return _control;}
    }

    /**
     * 管理对象
     */

    public IChnlManager Manager
    {
        get { return _manager;}
    }

    /**
     * 行为对象
     */

    public MonoBehaviour Behaviour
    {
        get { return this; }
    }

    #endregion

    #region 方法函数

    /**
     * 初始化
     */

    private void Awake()
    {
        Instance = this;
        _control = null;
        _manager = null;
        GameObject canvas = GameObject.Find("Canvas");
        // Needs a GameObject named Canvas with a HykbPanel child that carries HykbControl.
        Transform panel = canvas.transform.Find("HykbPanel");
        _control = panel.GetComponent<HykbControl>();
        _manager = new HykbManager("YOUR_APP_ID", this);
        // The control gets this handler back so its buttons can reach the manager.
        _control.SetHandler(this);
        _control.Hide();
        _manager.CoprCheck(OnCoprCheck);
    }

    /**
     * 加载完成回调
     */

    public void OnInfoLoad()
    {
        if (_manager != null)
        {
            _manager.VersCheck(OnVersCheck);
        }
    }

    /**
     * 版权检测回调
     */

    private void OnCoprCheck(bool flag)
    {
        if(flag && _control != null)
        {
            _control.ShowCopr();
        }
    }

    /**
     * 版本检测回调
     */

    private void OnVersCheck(bool flag)
    {
        if (flag && _control != null)
        {
            _control.ShowVers();
        }
    }

    #endregion
}
