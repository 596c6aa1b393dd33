using UnityEngine;
using System.Collections.Generic;
 
/// <summary>
/// This is a UniWebView message wrapper
/// </summary>
public struct UniWebViewMessage
{
    public UniWebViewMessage(string rawMessage) : this()
    {
        this.rawMessage = rawMessage;
        string[] splitByScheme = rawMessage.Split(new string[] { "://" }, System.StringSplitOptions.None);
        if(splitByScheme.Length >= 2)
        {
            scheme = splitByScheme[0];
            string parsedUrl = string.Empty;
            for(int i = 1; i < splitByScheme.Length; i ++)
            {
                parsedUrl += splitByScheme[i];
            }
            string[] splitByComponent = parsedUrl.Split('?');
            // The path is only the text before the first ?, with trailing slashes removed, and any
            // text after a second ? is dropped.
            path = splitByComponent[0].TrimEnd('/');

            args = new Dictionary<string, string>();
            if (splitByComponent.Length > 1)
            {
                var argStrings = splitByComponent[1].Split('&');
                foreach (var argString in argStrings)
                {
                    // The limit of 2 keeps any further = inside the value. Pairs without = are
                    // skipped, and for a repeated key the last value wins.
                    var keyValue = argString.Split(new char[] { '=' }, 2);
                    if (keyValue.Length > 1)
                    {
                        args[keyValue[0]] = WWW.UnEscapeURL(keyValue[1]);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
        }
    }

    public string rawMessage {private set; get;}
    public string scheme {private set; get;}
    public string path {private set; get;}
    public Dictionary<string, string> args {private set; get;}
}

internal class InternalMarker
{
}
