using System;
using System.Net.Http;

/// <summary>
/// Login server request of V_Main.
/// </summary>
public partial class V_Main
{
    /// <summary>
    /// GETs url?message and returns the response body, which the login servlet answers with a state
    /// such as "200" or "201". On failure the error text is returned instead, so the caller's state
    /// check fails. The call waits for the answer, at most ten seconds.
    /// </summary>
    private string HttpGet(string url, string message)
    {
        try
        {
            using (HttpClient client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(10);
                return client.GetStringAsync(url + "?" + message).GetAwaiter().GetResult().Trim();
            }
        }
        catch (Exception e)
        {
            return e.Message;
        }
    }
}
