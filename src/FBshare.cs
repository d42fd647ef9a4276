/*
 * Wraps Facebook SDK calls for login, link sharing, app requests and logout. Start initializes the
 * SDK if needed and hides the share and error panels. Call_FBLogin shows the share panel directly
 * when already logged in; otherwise it requests read permissions and lets HandleResult choose
 * between the share panel, the error panel or nothing. ShareDialog and AppRequest post fixed
 * texts, and their results are at most logged.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FBshare : MonoBehaviour {

    public GameObject shareDILOG;
    public GameObject shareError;

    void Start()
    {
        if(FB.IsInitialized==false)
        {
            FB.Init();
        }
        shareDILOG.SetActive(false);
        shareError.SetActive(false);
    }
    public void Call_FBLogin()
    {
        // When the SDK is not ready, this tap only restarts Init and shows the error panel; login
        // is not attempted.
        if (FB.IsInitialized == false)
        {
            FB.Init();
            shareError.SetActive(true);
        }
        else
        {
            if (FB.IsLoggedIn == false)
            {
                var perms = new List<string>() { "public_profile", "email", "user_friends" };
                FB.LogInWithReadPermissions(perms, this.HandleResult);
            }
            else
            {
                shareDILOG.SetActive(true);
            }
        }
    }
    static FacebookDelegate<IAppRequestResult> fg;

    /// <summary>
    /// Login callback. The checks run in order: a null result or a non-empty Error shows the error
    /// panel, Cancelled shows nothing, and a non-empty RawResult counts as success and opens the
    /// share panel.
    /// </summary>
    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            Debug.Log("this.LastResponse error");
            shareError.SetActive(true);
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error -" + result.Error);
            shareError.SetActive(true);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled - ");
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success - Check log for details");
            shareDILOG.SetActive(true);
        }
        else
        {
            Debug.Log("Empty Response");
        }
        Debug.Log(result.ToString());
    }



    protected void HandleResult2(IResult result)
    {
        if (result == null)
        {
            Debug.Log("this.LastResponse error");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled - Check log for details");
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success - shared / invited");
        }
        else
        {
            Debug.Log("Empty Response");
        }
        Debug.Log(result.ToString());
    }

    public void ShareDialog()
    {
        // Shares the store link with a fixed title, text and image; the final argument passes no
        // callback, so the outcome is not observed.
        FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=com.singles.avenge.boyfriend.girlfriend.dating.couple.smasher.breakup.master.google.run"), "Singles Avengle", "Hey frustrated single! lets play & enjoy this game.", new Uri("https://www.dropbox.com/home?preview=singlesfeature.jpg"), null);
    }

    public void AppRequest()
    {
        // Sends an app request with a fixed message and title, leaves the other options null, and
        // only logs the raw reply.
        FB.AppRequest("Hey frustrated single! lets play & enjoy this game.", null, null, null, null, null, "Singles Avenge", delegate (IAppRequestResult result)
        {
            Debug.Log(result.RawResult);
        });
    }

    public void LogOut()
    {
        FB.LogOut();
    }
}
