// Stand-in for the ad-config server: answers GET /ADchange/Neco/ with ADchange.json over plain HTTP/1.1,
// also when the request is written for a proxy (absolute URL in the request line).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
		string file = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "ADchange.json");

		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("ad-config server on 127.0.0.1:" + port);

		while (true) {
			using (TcpClient client = listener.AcceptTcpClient()) {
				try {
					Serve(client.GetStream(), file);
				}
				catch (Exception e) {
					Console.WriteLine("error: " + e.Message);
				}
			}
		}
	}

	static void Serve(NetworkStream stream, string file)
	{
		StreamReader reader = new StreamReader(stream, Encoding.ASCII);
		string requestLine = reader.ReadLine();
		if (requestLine == null) {
			return;
		}
		//ヘッダーを読み飛ばす
		string line;
		while ((line = reader.ReadLine()) != null && line != "") {
		}

		string[] parts = requestLine.Split(' ');
		string method = parts[0];
		string target = parts.Length > 1 ? parts[1] : "";
		string path = target;
		if (target.StartsWith("http://") || target.StartsWith("https://")) {
			path = new Uri(target).AbsolutePath;
		}
		else {
			int q = path.IndexOf('?');
			if (q >= 0) {
				path = path.Substring(0, q);
			}
		}

		int status;
		byte[] body;
		string type;
		if (method == "GET" && path == "/ADchange/Neco/") {
			status = 200;
			body = File.ReadAllBytes(file);
			type = "application/json";
		}
		else {
			status = 404;
			body = Encoding.ASCII.GetBytes("not found\n");
			type = "text/plain";
		}
		Console.WriteLine(method + " " + target + " -> " + status);

		string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n"
			+ "Content-Type: " + type + "\r\n"
			+ "Content-Length: " + body.Length + "\r\n"
			+ "Connection: close\r\n\r\n";
		byte[] headBytes = Encoding.ASCII.GetBytes(head);
		stream.Write(headBytes, 0, headBytes.Length);
		stream.Write(body, 0, body.Length);
		stream.Flush();
	}
}
