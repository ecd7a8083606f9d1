// Stands in for PUN classic's AuthenticationValues: the custom authentication sent on connect (nobody checks it here).
using System;

public class AuthenticationValues
{
    public CustomAuthenticationType AuthType = CustomAuthenticationType.None;

    public string UserId { get; set; }

    public string AuthGetParameters { get; set; }

    public void AddAuthParameter(string key, string value)
    {
        string pair = string.Format("{0}={1}", Uri.EscapeDataString(key), Uri.EscapeDataString(value ?? string.Empty));
        AuthGetParameters = string.IsNullOrEmpty(AuthGetParameters) ? pair : AuthGetParameters + "&" + pair;
    }
}
