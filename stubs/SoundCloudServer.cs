// Stand-in for SoundCloud's server: an HttpListener on loopback that answers from the request itself.
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class SoundCloudServer {
	// Starts it at a free port and returns its address, e.g. "http://127.0.0.1:40123".
	public static string Start () {
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var listener = new HttpListener();
		listener.Prefixes.Add(address + "/");
		listener.Start();
		Task.Run(() => { while (true) Answer(listener.GetContext()); });
		return address;
	}

	static void Answer (HttpListenerContext context) {
		var request = context.Request;
		var response = context.Response;
		string path = request.Url.AbsolutePath, query = request.Url.Query.TrimStart('?'), body = "";
		if (request.HttpMethod == "POST") {
			string form = new StreamReader(request.InputStream).ReadToEnd();
			if (string.IsNullOrEmpty(request.Headers["Cookie"])) response.StatusCode = 403;
			else {
				response.StatusCode = 302;
				response.RedirectLocation = "/callback#" + form;
				body = "POST " + path + " " + form;
			}
		} else if (path.EndsWith("/stream")) {
			if (string.IsNullOrEmpty(request.QueryString["client_id"])) response.StatusCode = 401;
			else {
				response.StatusCode = 302;
				response.RedirectLocation = "/media" + path + ".mp3";
			}
		} else if (query == "") response.StatusCode = 400;
		else {
			response.AppendHeader("Set-Cookie", "session=" + WebUtility.UrlEncode(path + "?" + query));
			body = "GET " + path + "?" + query;
		}
		var bytes = Encoding.UTF8.GetBytes(body);
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
	}
}
