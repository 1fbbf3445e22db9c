/*
 * States passed to ShareSDK handlers; ShareControl acts on Success, Fail and Cancel.
 */
namespace cn.sharesdk.unity3d
{
    public enum ResponseState
    {
        Begin = 0,
        Success = 1,
        Fail = 2,
        Cancel = 3,
        BeginUPLoad = 4
    }
}
