// Stand-in for the game's HTTP servers (login, cloud save; not rebuilt): listens on 127.0.0.1 only, logs each request and answers with status 200.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Servers
{
    public class LoginServer
    {
        readonly HttpListener listener = new HttpListener();

        public LoginServer(string url)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + new Uri(url).Port + "/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Close();
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Console.WriteLine("[LoginServer] <- " + context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery);
                byte[] body = Encoding.UTF8.GetBytes("200");
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
