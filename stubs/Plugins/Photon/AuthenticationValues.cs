// Stands in for PUN classic's AuthenticationValues: the custom authentication sent on connect (nobody checks it here).
public class AuthenticationValues
{
    public CustomAuthenticationType AuthType = CustomAuthenticationType.None;

    public string UserId { get; set; }

    public void AddAuthParameter(string key, string value)
    {
    }
}
