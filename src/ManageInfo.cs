/*
 * Opens external destinations from an info screen. It can start a support e-mail draft whose
 * subject depends on the current locale folder, open the app's store page for rating, or open one
 * of several web pages chosen by number. Each action builds a string and passes it to
 * Application.OpenURL.
 */
using UnityEngine;

public class ManageInfo : MonoBehaviour
{
    public void SendEmail()
    {
        string email =  "support@studio.example";
        string subject = null;
        string body = null;
        
        // The ru and by folders share the Russian subject, and any folder not listed gets the
        // English one.
        switch (Locale.LocaleFolder) {
            case Locale.LanguageFolders.ru:  
            case Locale.LanguageFolders.by: 
                subject = MyEscapeURL("Приключения в лесу - нужна помощь!");
                break;
            case Locale.LanguageFolders.de:  
                subject = MyEscapeURL("Wald Abenteuer -Hilfe bitte!");
                break;
            case Locale.LanguageFolders.sv:  
                subject = MyEscapeURL("Skogsäventyret- hjälp mig!");
                break;
            default:
                subject = MyEscapeURL("Forest Quest - help needed");
                break;
        }

        // body stays null, and concatenating null adds nothing, so the draft opens with an empty
        // body parameter.
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&" + "body=" + body);
    }
    private string MyEscapeURL (string url)
    {
        return WWW.EscapeURL(url).Replace("+","%20");
    }

    public void RateUs()
    {
        string url = null;

        url = "market://details?id=com.example.forestquest";

        Application.OpenURL(url);
    }

    public void GoToURL(int typeUrl) {

        string url = null;

        // Values 1 to 4 each pick a specific page. Every other number, including 0, opens the
        // default site.
        switch (typeUrl) {
            case 1:
            url = "https://plus.google.com/u/0/000000000000000000000";
            break;
            case 2:
            url = "https://www.twitter.com/examplestudio";
            break;
            case 3:
            url = "https://www.facebook.com/examplestudio";
            break;
            case 4:
            url = "https://www.vk.com/examplestudio";
            break;
            default:
            url = "https://www.studio.example/";
            break;
        }

        print(url);

        Application.OpenURL(url);
    }
}
