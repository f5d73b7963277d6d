/*
 * Posts email and password as a form to the server. The callback receives the reply body, or the
 * message of the connection error.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

public static class HttpHandle
{
    // The game server's address.
    public static string server = "http://127.0.0.1:8080/";
    static readonly HttpClient client = new HttpClient();

    public static class User
    {
        public static void UpdateEmail(string email, string password, Action<string> callback)
        {
            string result;
            try
            {
                var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["email"] = email, ["password"] = password });
                // The .Result calls block, so the callback runs before UpdateEmail returns. They
                // also wrap failures in the AggregateException caught below.
                result = client.PostAsync(server + "user/email", form).Result.Content.ReadAsStringAsync().Result;
            }
            catch (AggregateException e)
            {
                result = e.InnerException.Message;
            }
            callback(result);
        }
    }
}
