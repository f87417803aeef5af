// Stands in for the mobile payment host service (the AuthService under the app's ServiceConfiguration root) that the app's web services call.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace PaymentServer
{
    public static class Program
    {
        static readonly JsonSerializerOptions c_oJson = new() { IncludeFields = true, PropertyNameCaseInsensitive = true, Converters = { new JsonStringEnumConverter() } };

        // PaymentServer --port N [--data paymentserver.json]
        public static void Main(string[] args) => Start(args).WaitForShutdownAsync().GetAwaiter().GetResult();

        // Starts serving on 127.0.0.1; port 0 takes a free port (see app.Urls).
        public static WebApplication Start(params string[] args)
        {
            string Arg(string sName, string sDefault) { int i = Array.IndexOf(args, sName); return i >= 0 && i + 1 < args.Length ? args[i + 1] : sDefault; }
            string sData = Arg("--data", Path.Combine(AppContext.BaseDirectory, "paymentserver.json"));
            State oState = JsonSerializer.Deserialize<State>(File.ReadAllText(sData), c_oJson);

            WebApplicationBuilder oBuilder = WebApplication.CreateSlimBuilder();
            oBuilder.Logging.SetMinimumLevel(LogLevel.Warning);
            oBuilder.WebHost.UseUrls("http://127.0.0.1:" + int.Parse(Arg("--port", "5080")));
            WebApplication app = oBuilder.Build();

            // The pump reports its sale: {"StoreCode":"1001","PumpID":2,"Gallons":10.5}. Loopback callers only.
            app.MapPost("/pump/dispense", async (HttpContext ctx) =>
            {
                if (!IPAddress.IsLoopback(ctx.Connection.RemoteIpAddress)) return Results.StatusCode(403);
                JsonNode r = JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
                lock (oState)
                {
                    Sale oSale = oState.Dispense((string)r["StoreCode"], (uint)r["PumpID"], (decimal)r["Gallons"]);
                    return oSale == null ? Results.NotFound("No activated pump there.") : Json(oState.Result(oSale), 0, "");
                }
            });

            // <any root>/AuthTypeBasic/<Method>
            app.MapPost("/{**path}", async (HttpContext ctx, string path) =>
            {
                string[] asSegments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
                if (asSegments.Length < 2 || asSegments[^2] != "AuthTypeBasic") return Results.NotFound();
                string sAuth = ctx.Request.Headers.Authorization.ToString();
                if (sAuth != "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(oState.Username + ":" + oState.Password)))
                {
                    ctx.Response.Headers.WWWAuthenticate = "Basic";
                    return Results.StatusCode(401);
                }
                string sBody = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
                JsonNode r = sBody.Trim().Length > 0 ? JsonNode.Parse(sBody) : new JsonObject();
                lock (oState)
                {
                    try
                    {
                        object oAnswer = oState.Call(asSegments[^1], r);
                        return oAnswer == null ? Results.NotFound() : Json(oAnswer, 0, "");
                    }
                    catch (ServiceError e) { return Json(e.Extra, e.ID, e.Message); }
                }
            });

            app.StartAsync().GetAwaiter().GetResult();
            Console.WriteLine("PaymentServer on " + app.Urls.First() + " with " + sData);
            return app;
        }

        // The answer's fields plus Error {ID, Message}, with the property names as written (as Newtonsoft reads them).
        static IResult Json(object oAnswer, int iID, string sMessage)
        {
            JsonObject o = oAnswer == null ? new JsonObject() : JsonSerializer.SerializeToNode(oAnswer).AsObject();
            o["Error"] = new JsonObject { ["ID"] = iID, ["Message"] = sMessage };
            return Results.Text(o.ToJsonString(), "application/json");
        }
    }
}
