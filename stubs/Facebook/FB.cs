// Stand-in for the Facebook SDK for Unity (the FB class, its delegates, FBResult and the Facebook
// namespace types that the project's IOSFacebookLoader names). No sign-in service is reached:
// Init calls back, Login logs in and calls back, AppRequest answers with a result naming the request.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isGameShown);

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public string Text { get; private set; }

    public FBResult(string text)
    {
        Text = text;
    }
}

public sealed class FB
{
    static int lastRequest;

    public static bool IsLoggedIn { get; private set; }

    /// <summary>
    /// onHideUnity is never called here, while the SDK calls it when its overlay hides or shows the
    /// game.
    /// </summary>
    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        Debug.Log("FB.Init");
        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        // Login succeeds at once here, with no sign-in dialog, whatever the scope.
        IsLoggedIn = true;
        Debug.Log("FB.Login " + scope);
        if (callback != null)
        {
            callback(new FBResult("{\"is_logged_in\":true}"));
        }
    }

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        lastRequest++;
        string text = "{\"request\":\"" + lastRequest + "\",\"title\":" + SimpleJson.SimpleJson.SerializeObject(title)
            + ",\"message\":" + SimpleJson.SimpleJson.SerializeObject(message) + ",\"to\":" + SimpleJson.SimpleJson.SerializeObject(to) + "}";
        Debug.Log("FB.AppRequest " + text);
        if (callback != null)
        {
            callback(new FBResult(text));
        }
    }

    public abstract class CompiledFacebookLoader : MonoBehaviour
    {
        protected abstract IFacebook fb { get; }
    }
}

namespace Facebook
{
    public interface IFacebook
    {
    }

    public class IOSFacebook : MonoBehaviour, IFacebook
    {
    }

    public enum IfNotExist
    {
        AddNew,
        ReturnNull
    }

    public class FBComponentFactory
    {
        static GameObject facebookGameObject;

        public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
        {
            if (facebookGameObject == null)
            {
                facebookGameObject = new GameObject("UnityFacebookSDKPlugin");
            }
            T component;
            if (!facebookGameObject.TryGetComponent<T>(out component) && ifNotExist == IfNotExist.AddNew)
            {
                component = facebookGameObject.AddComponent<T>();
            }
            return component;
        }
    }
}
