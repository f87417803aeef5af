/*
 * Runs BaseService against a local HttpListener that echoes each request back as JSON. EchoService
 * passes a root URL, a method name and an optional request to BaseService. The server answers a
 * set number of requests, reporting the HTTP method, the Authorization header and the request's
 * Text. One test covers an authenticated POST, a GET with no request body, and a path that returns
 * status 500.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BririDex.Shared.Core.WebServices;
using Newtonsoft.Json;
using Xunit;

namespace MobilePayment.Tests.Core
{
    /// <summary>
    /// Text is serialized into the request body so that the server can echo it back.
    /// </summary>
    public class EchoRequest : BaseRequest
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// Each field mirrors what the server received, so a response shows what BaseService actually
    /// sent.
    /// </summary>
    public class EchoResponse : BaseResponse
    {
        public string Text { get; set; }
        public string Method { get; set; }
        public string Authorization { get; set; }
    }

    /// <summary>
    /// This adds nothing to BaseService; it only gives the test a concrete type to construct.
    /// </summary>
    public class EchoService : BaseService
    {
        public EchoService(string sRoot, string sMethod, BaseRequest oRequest) : base(sRoot, sMethod, oRequest) { }
    }

    [Collection("Core")]
    public class BaseServiceTests
    {
        // Answers each request with its method, Authorization header and the request's Text; "/fail" answers 500
        private static async Task Serve(HttpListener oListener, int iRequests)
        {
            // The loop serves exactly iRequests requests and then ends the task, so this count
            // must match the number of calls the test makes.
            for (int i = 0; i < iRequests; i++)
            {
                HttpListenerContext oContext = await oListener.GetContextAsync();
                string sBody = new StreamReader(oContext.Request.InputStream).ReadToEnd();
                // A GET sends no body, so an empty request is used and its Text comes back as
                // null.
                var oRequest = sBody.Length > 0 ? JsonConvert.DeserializeObject<EchoRequest>(sBody) : new EchoRequest();
                // The status code is set before the body is written, and a failing path still
                // receives a JSON body.
                oContext.Response.StatusCode = oContext.Request.Url.AbsolutePath.EndsWith("/fail") ? 500 : 200;
                string sAnswer = JsonConvert.SerializeObject(new EchoResponse { Text = oRequest.Text, Method = oContext.Request.HttpMethod, Authorization = oContext.Request.Headers["Authorization"] });
                byte[] aBytes = Encoding.UTF8.GetBytes(sAnswer);
                oContext.Response.ContentType = "application/json";
                oContext.Response.OutputStream.Write(aBytes, 0, aBytes.Length);
                oContext.Response.Close();
            }
        }

        [Fact]
        public async Task BaseServicePostsAndGetsJsonWithBasicAuthAndGivesNullOnFailure()
        {
            var oPort = new TcpListener(IPAddress.Loopback, 0);
            oPort.Start();
            // Binding a TcpListener to port 0 obtains a free port. It is stopped at once so that
            // HttpListener can take the same port under the "/svc/" prefix, which ends in a slash.
            string sRoot = "http://127.0.0.1:" + ((IPEndPoint)oPort.LocalEndpoint).Port + "/svc/";
            oPort.Stop();
            using var oListener = new HttpListener();
            oListener.Prefixes.Add(sRoot);
            oListener.Start();
            // The server runs without being awaited so that the calls below can reach it. It is
            // awaited at the end, so any error inside it fails the test.
            Task oServer = Serve(oListener, 3);

            var oPost = new EchoService(sRoot, "Echo", new EchoRequest { Text = "pump 3" }) { AuthenticationType = AuthenticationType.Basic, Username = "user", Password = "pass" };
            EchoResponse oPosted = await oPost.ExecuteAsync<EchoResponse>();
            Assert.Equal(("pump 3", "POST"), (oPosted.Text, oPosted.Method));
            // Basic authentication sends "Basic " followed by the Base64 of "user:pass".
            Assert.Equal("Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("user:pass")), oPosted.Authorization);

            var oGet = new EchoService(sRoot, "Echo", null) { OperationType = OperationType.Get };
            EchoResponse oGot = await oGet.ExecuteAsync<EchoResponse>();
            // With no credentials set, the GET carries no Authorization header.
            Assert.Equal(("GET", null), (oGot.Method, oGot.Authorization));

            // The method name ends the request path, so "fail" reaches the 500 branch, and
            // ExecuteAsync then returns null instead of throwing.
            Assert.Null(await new EchoService(sRoot, "fail", new EchoRequest()).ExecuteAsync<EchoResponse>());
            await oServer;
        }
    }
}
