// Stands for the ShareSDK Unity plugin (cn.sharesdk.unity3d, outside code): sharing prints what is shared to the
// console and answers Success through shareHandler on the next frame.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d {
    public enum PlatformType {
        Unknown = 0,
        WeChatMoments = 23
    }

    public class ShareSDK : MonoBehaviour {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler authHandler;
        public EventHandler shareHandler;
        public EventHandler showUserHandler;
        public EventHandler getFriendsHandler;
        public EventHandler followFriendHandler;

        private int reqID;

        /// <summary>
        /// platforms, x and y are ignored: no menu is shown, and the reply always names
        /// WeChatMoments with Success and an empty table, whatever was asked.
        /// </summary>
        public int ShowPlatformList(PlatformType[] platforms, ShareContent content, int x, int y) {
            int id = ++reqID;
            Hashtable p = content.shareParams;
            System.Console.WriteLine("[share] title: " + p["title"] + "\n[share] text: " + p["text"]
                + "\n[share] image: " + (p["imagePath"] ?? p["imageUrl"]) + "\n[share] url: " + p["url"]);
            StandIn.Later.Run(() => shareHandler?.Invoke(id, ResponseState.Success, PlatformType.WeChatMoments, new Hashtable()));
            return id;
        }
    }

    public class ShareContent {
        internal readonly Hashtable shareParams = new Hashtable();

        public void SetTitle(string title) { shareParams["title"] = title; }
        public void SetTitleUrl(string titleUrl) { shareParams["titleUrl"] = titleUrl; }
        public void SetText(string text) { shareParams["text"] = text; }
        public void SetImagePath(string imagePath) { shareParams["imagePath"] = imagePath; }
        public void SetImageUrl(string imageUrl) { shareParams["imageUrl"] = imageUrl; }
        public void SetUrl(string url) { shareParams["url"] = url; }
        public void SetShareType(int type) { shareParams["type"] = type; }
        public void SetEnableClientShare(bool enable) { shareParams["enableClientShare"] = enable; }
        public void SetEnableSinaWeiboAPIShare(bool enable) { shareParams["enableSinaWeiboAPIShare"] = enable; }
    }

    public class ShareSDKRestoreScene {
        public delegate void RestoreSceneHandler(RestoreSceneInfo scene);

        private static RestoreSceneHandler restoreSceneHandler;

        // No app restores a scene here, so the listener is kept and never called.
        public static void setRestoreSceneListener(RestoreSceneHandler handler) {
            restoreSceneHandler = handler;
        }
    }

    public class RestoreSceneInfo {
        public string path;
        public Hashtable customParams;
    }
}
