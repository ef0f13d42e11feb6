// Stand-in for the game server, with no game logic: prints each POST's path and form fields on one
// line and answers OK; answers a GET with the file of that name from the folder it is given.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class GameServer
{
	public static HttpListener Start(string prefix, string folder, Action<string> print)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				Answer(await listener.GetContextAsync(), folder, print);
			}
		});
		return listener;
	}

	static void Answer(HttpListenerContext context, string folder, Action<string> print)
	{
		byte[] body = Encoding.UTF8.GetBytes("OK");
		if (context.Request.HttpMethod == "POST")
		{
			string form = new StreamReader(context.Request.InputStream).ReadToEnd();
			print(string.Join(" ", new[] { context.Request.Url.AbsolutePath }.Concat(form.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(WebUtility.UrlDecode))));
		}
		else
		{
			string file = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
			bool found = File.Exists(file);
			body = found ? File.ReadAllBytes(file) : Array.Empty<byte>();
			context.Response.StatusCode = found ? 200 : 404;
		}
		context.Response.OutputStream.Write(body);
		context.Response.Close();
	}

	// Arguments: the address to listen on and the folder of files to serve.
	static void Main(string[] args)
	{
		string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
		Start(prefix, args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "icons"), Console.WriteLine);
		Console.WriteLine("Game server stand-in listening on " + prefix);
		Thread.Sleep(Timeout.Infinite);
	}
}
