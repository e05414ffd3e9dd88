/*
 * Wraps calls into the current Android activity through UnityPlayer.currentActivity, and is
 * created once via SingletonNoMono. Every call swallows exceptions, so where the Java side cannot
 * be reached the methods only log and do nothing, and ShowKFButton returns 0.
 */
using UnityEngine;

public class SystemCaller : SingletonNoMono<SystemCaller>
{
    private AndroidJavaClass mJavaClass;
    private AndroidJavaObject mJavaObject;
    public SystemCaller()
    {
        try
        {
            mJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mJavaObject = mJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
        catch
        {

        }

    }
    public bool IsPingCe()
    {
        return false;
    }

    //显示广告
    public void DisplayAD(string str)
    {
        Debug.Log("DisplayAD-str=" + str);
        try
        {
            mJavaObject.Call("DisplayAD", new object[] { str });
        }
        catch
        {

        }
    }

    // QuitGame
    public void QuitGame()
    {
        Debug.Log("退出QuitGame");
        try
        {
            mJavaObject.Call("QuitGame");
        }
        catch
        {

        }
    }

    // DisplayCustomerService
    public int ShowKFButton()
    {
        // Default kept when the call throws, and callers read it as hiding the button.
        int KFButton = 0;
        try
        {
            KFButton = mJavaObject.Call<int>("ShowKFButton");
        }
        catch
        {
        }
        return KFButton;
    }
}
