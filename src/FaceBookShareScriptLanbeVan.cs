using UnityEngine;
using Facebook.Unity;
using System;
using System.Collections.Generic;


public class FaceBookShareScriptLanbeVan : MonoBehaviour
{
    public FaceBookShareScriptLanbeVan()
    {
        
    }
    //this is the first method which is called when button is clicked

    public void OnClickButtonFacebook()
    {

        if (FB.IsLoggedIn)
        {
            this.ShareData();
            Debug.Log("FBLoggedIn FB Button Clicked");

        }
        else
        {
            Debug.Log("LogIn To FB now FB Button Clicked");
            string EditorText = String.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'", FB.IsLoggedIn, FB.IsInitialized);


            //here you give the permissions you want
            FB.LogInWithReadPermissions(new List<string> { "public_profile", "email", "user_friends" }, this.HandleResult);
        }
    }

    //this is the method which is called to share your data with all 
    private void ShareData()
    {
        // The score is read when the share starts, so a login delay still shares the current
        // value.
        string score_string = "Hey There, I just took a ride with the hovering cars on LanbeVan's Raceway and scored " + StatsController.Instance.Score + " Try beating my score if you can!"; 
        FB.FeedShare(string.Empty, new Uri("http://game.example/"), "LanbeVan's Raceway", "LanbeVan's Raceway", score_string, new Uri("http://game.example/wp-content/uploads/1024X1024.png"), string.Empty, HandleShareResult);
   
    }



    void OnHideUnity(bool isGameShown)
    {
        

    }

    /// <summary>
    /// Error is checked before Cancelled, and only a non-empty RawResult counts as success and
    /// triggers the share; a null result only logs.
    /// </summary>
    protected void HandleResult(ILoginResult result)
    {

        if (result == null)
        {
            Debug.Log("Else1 null ");
           
            return;
        }
        // this is used to handle the results and display some content
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error1 " + result.Error);


        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled1 " + result.RawResult);


        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {

            this.ShareData();
        }
        else
        {

            Debug.Log("Else1 jhyfgvmhjbghnm ");
        }

    }

    /// <summary>
    /// The share outcome is only logged; nothing in the game reacts to it.
    /// </summary>
    protected void HandleShareResult(IShareResult result)
    {
        if (result == null)
        {
            Debug.Log("Else2 null ");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error2 " + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled2 " + result.RawResult);
        }
        else
        {
            if (!string.IsNullOrEmpty(result.RawResult))
            {
            }
            else
            {
                Debug.Log("Else2 jhyfgvmhjbghnm ");
            }
        }

    }





}
