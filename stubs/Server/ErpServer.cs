// Stand-in for the ERP server (see README.md). The real server holds the shop's database and calls an
// AI service; neither is rebuilt. This one listens with HttpListener on the loopback URL it is given,
// reads each POST /json/reply/{request type} as that DTO, answers with the response DTO computed from
// what it holds in memory and from its seed, and answers 404 for an operation it does not have.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using ServiceStack.Text;

namespace Server
{
    public partial class ErpServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly Dictionary<string, (Type Request, Func<object, object> Answer)> _operations = new Dictionary<string, (Type, Func<object, object>)>();
        readonly Seed _seed;

        public string Url { get; }

        /// <param name="without">Operations (request type names) to leave out, as an older server would.</param>
        public ErpServer(string url, Seed seed, params string[] without)
        {
            Url = url.EndsWith("/") ? url : url + "/";
            _seed = seed;
            _listener.Prefixes.Add(Url);
            addMasterData();
            addAlertsAndAi();
            foreach (string name in without) _operations.Remove(name);
        }

        void on<TRequest>(Func<TRequest, object> answer)
        {
            _operations[typeof(TRequest).Name] = (typeof(TRequest), r => answer((TRequest)r));
        }

        public void Start()
        {
            _listener.Start();
            var thread = new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = _listener.GetContext();
                    }
                    catch (Exception)
                    {
                        break;
                    }
                    reply(context);
                }
            }) { IsBackground = true };
            thread.Start();
        }

        void reply(HttpListenerContext context)
        {
            string name = context.Request.Url.AbsolutePath.Split('/').Last();
            int status = 200;
            string body;
            try
            {
                if (!context.Request.Url.AbsolutePath.Contains("/json/reply/") || !_operations.TryGetValue(name, out var operation))
                {
                    status = 404;
                    body = error("NotImplementedException", "The operation '" + name + "' does not exist for this service");
                }
                else
                {
                    string json = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    object response = operation.Answer(JsonSerializer.DeserializeFromString(json, operation.Request));
                    body = JsonSerializer.SerializeToString(response, response.GetType());
                }
            }
            catch (Exception ex)
            {
                status = 500;
                body = error(ex.GetType().Name, ex.Message);
            }
            byte[] data = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        static string error(string code, string message)
        {
            return JsonSerializer.SerializeToString(new Dictionary<string, Dictionary<string, string>>
            {
                ["ResponseStatus"] = new Dictionary<string, string> { ["ErrorCode"] = code, ["Message"] = message }
            });
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
