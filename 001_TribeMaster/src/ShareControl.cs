/*
 * Wraps a ShareSDK component as a scene singleton. Start registers handlers for authorization,
 * sharing, user info, friend lists and following, plus a static scene-restore listener. ShareImage
 * builds the share content and opens the platform picker. Most handlers only log the outcome. Only
 * a successful share invokes the action stored by the last ShareImage call, and that action stays
 * stored until the next ShareImage replaces it.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using cn.sharesdk.unity3d;

public class ShareControl : MonoBehaviour
{
    public static ShareControl Instance;

    public ShareSDK ShareSDK;

    #region 数据成员

    private UnityAction _sucs_event;

    #endregion

    void Awake()
    {
        // Instance is assigned in Awake, before any Start runs, and each newer instance overwrites
        // it.
        Instance = this;

        _sucs_event = null;
    }

	void Start ()
    {
        // ShareSDK must be non-null by Start or these assignments throw, and each handler receives
        // the request id, state, platform and a result table.
        ShareSDK.authHandler = OnAuthResultHandler;
        ShareSDK.shareHandler = OnShareResultHandler;
        ShareSDK.showUserHandler = OnGetUserInfoResultHandler;
        ShareSDK.getFriendsHandler = OnGetFriendsResultHandler;
        ShareSDK.followFriendHandler = OnFollowFriendResultHandler;

        // The restore listener is static and only logs the scene path and its custom parameters.
        ShareSDKRestoreScene.setRestoreSceneListener(new ShareSDKRestoreScene.RestoreSceneHandler(OnRestoreScene));
    }

    #region Callback

    /// <summary>
    /// 授权回调
    /// </summary>
    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, System.Collections.Hashtable result)
    {
        // The Begin and BeginUPLoad states match no case and pass without any log.
        switch (state)
        {
            case ResponseState.Success:
                {
                    Debug.LogError("authorize success !");
                }
                break;
            case ResponseState.Fail:
                {
                    Debug.LogError("authorize fail !");
                }
                break;
            case ResponseState.Cancel:
                {
                    Debug.LogError("authorize cancel !");
                }
                break;
        }
    }

    /// <summary>
    /// 分享回调
    /// </summary>
    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, System.Collections.Hashtable result)
    {
        switch (state)
        {
            case ResponseState.Success:
                {
                    Debug.LogError("share success !");

                    // Only success triggers the stored action; failure and cancel leave it stored
                    // but unused.
                    if (_sucs_event != null)
                        _sucs_event();
                }
                break;
            case ResponseState.Fail:
                {
                    Debug.LogError("share fail !");
                }
                break;
            case ResponseState.Cancel:
                {
                    Debug.LogError("share cancel !");
                }
                break;
        }
    }

    /// <summary>
    /// 显示用户信息回调
    /// </summary>
    void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, System.Collections.Hashtable result)
    {
        // Like the other non-share handlers, this one only logs, and the result table is ignored.
        switch (state)
        {
            case ResponseState.Success:
                {
                    Debug.LogError("userinfo success !");
                }
                break;
            case ResponseState.Fail:
                {
                    Debug.LogError("userinfo fail !");
                }
                break;
            case ResponseState.Cancel:
                {
                    Debug.LogError("userinfo cancel !");
                }
                break;
        }
    }

    /// <summary>
    /// 获取好友列表回调
    /// </summary>
    void OnGetFriendsResultHandler(int reqID, ResponseState state, PlatformType type, System.Collections.Hashtable result)
    {
        switch (state)
        {
            case ResponseState.Success:
                {
                    Debug.LogError("friends success !");
                }
                break;
            case ResponseState.Fail:
                {
                    Debug.LogError("friends fail !");
                }
                break;
            case ResponseState.Cancel:
                {
                    Debug.LogError("friends cancel !");
                }
                break;
        }
    }

    /// <summary>
    /// 关注好友回调
    /// </summary>
    void OnFollowFriendResultHandler(int reqID, ResponseState state, PlatformType type, System.Collections.Hashtable result)
    {
        switch (state)
        {
            case ResponseState.Success:
                {
                    Debug.LogError("follow friend success !");
                }
                break;
            case ResponseState.Fail:
                {
                    Debug.LogError("follow friends fail !");
                }
                break;
            case ResponseState.Cancel:
                {
                    Debug.LogError("follow friends cancel !");
                }
                break;
        }
    }

    #endregion

    public void ShareImage(string title, string desc, string image, bool path_or_url, UnityAction sucs_event )
    {
        // The action is stored first because the outcome arrives later through
        // OnShareResultHandler; passing null disables the success action.
        _sucs_event = sucs_event;

        ShareContent cont = new ShareContent();
        // The same update URL from InfoControl serves as both the title link and the content link.
        string url = InfoControl.Instance.UpdUrl;

        cont.SetTitle(title);
        cont.SetTitleUrl(url);
        cont.SetText(desc);

        // A true path_or_url treats image as a local file path; false treats it as a web URL.
        if (path_or_url)
            cont.SetImagePath(image);

        else
            cont.SetImageUrl(image);

        cont.SetUrl(url);
        cont.SetShareType(4);
        cont.SetEnableClientShare(true);
        cont.SetEnableSinaWeiboAPIShare(true);

        // The picker opens only after the content is fully built, and its outcome returns through
        // the share handler registered in Start.
        ShareSDK.ShowPlatformList(null, cont, 100, 100);
    }

    private static void OnRestoreScene(RestoreSceneInfo scene)
    {
        // customParams may be null, in which case the log prints params:null instead of
        // serializing.
        Hashtable ht = scene.customParams;
        if (null != ht)
        {
            Debug.Log("OnRestoreScen(). path:" + scene.path + ", params:" + ht.toJson());
        }
        else
        {
            Debug.Log("OnRestoreScen(). path:" + scene.path + ", params:null");
        }
    }
}
