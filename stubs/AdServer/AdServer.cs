// Stand-in for the ad network's server: a small HTTP server on 127.0.0.1 that serves the files of
// its folder (Adia/...) and answers 404 for the rest, printing each request.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace AdNetwork
{
	public static class AdServer
	{
		// Starts serving root on a free port and returns the port.
		public static int Start(string root)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Task.Run(async () =>
			{
				while (true) Serve(await listener.GetContextAsync(), Path.GetFullPath(root));
			});
			return port;
		}

		static void Serve(HttpListenerContext context, string root)
		{
			string path = Path.GetFullPath(Path.Combine(root, context.Request.Url.AbsolutePath.TrimStart('/')));
			bool found = path.StartsWith(root) && File.Exists(path);
			Console.WriteLine("ad server: GET " + context.Request.Url.AbsolutePath + (found ? " 200" : " 404"));
			context.Response.StatusCode = found ? 200 : 404;
			if (found)
			{
				byte[] body = File.ReadAllBytes(path);
				context.Response.OutputStream.Write(body, 0, body.Length);
			}
			context.Response.Close();
		}
	}
}
