/*
 * Tests the news page end to end: a local TCP server stands in for the web through the HTTP proxy
 * setting, serving the news XML and a highlight image, while the engine runs the boot and news
 * scenes. The first test checks what is fetched, stored, drawn and opened on a click. The second
 * boots with the default proxy, so every download fails, and checks that the highlight stays off
 * the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ELNEVEX;
using UnityEngine;
using Xunit;

public class NewsTests {
	/// <summary>
	/// Plays the news server as the proxy on 127.0.0.1 that HttpClient is pointed at: it answers each
	/// path it serves and counts the requests.
	/// </summary>
	class NewsServer {
		/// <summary>
		/// Port 0 lets the system pick a free loopback port, which proxy reads back once the
		/// listener has started.
		/// </summary>
		public readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		public readonly List<string> requested = new List<string>();
		public string proxy { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public NewsServer() {
			listener.Start();
			Task.Run(Serve);
		}

		/// <summary>
		/// Handles one connection at a time, each closed after its reply. A client that goes
		/// through a proxy puts the absolute URI in the request line, so the second space-separated
		/// token is a full URL and only its path is kept. That way an image on any host still
		/// matches a "/name" key in files. Only the headers are read, up to the blank line that
		/// ends them.
		/// </summary>
		async Task Serve() {
			while (true) {
				using (TcpClient client = await listener.AcceptTcpClientAsync()) {
					NetworkStream stream = client.GetStream();
					string request = "";
					byte[] buffer = new byte[4096];
					while (!request.Contains("\r\n\r\n")) request += Encoding.ASCII.GetString(buffer, 0, await stream.ReadAsync(buffer));
					string path = new Uri(request.Split(' ')[1]).AbsolutePath;
					lock (requested) requested.Add(path);
					// A path with no entry gets a 404 with an empty body; Content-Length plus
					// Connection: close let the client tell where the reply ends.
					byte[] body = files.TryGetValue(path, out byte[] file) ? file : new byte[0];
					string head = (file != null ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
					await stream.WriteAsync(Encoding.ASCII.GetBytes(head).Concat(body).ToArray());
				}
			}
		}
	}

	[Fact]
	public void HighlightIsDownloadedShownAndOpened() {
		NewsServer server = new NewsServer();
		server.files["/static/DrunkFight.xml"] = Encoding.UTF8.GetBytes(
			"<i><highlight><title>Disco update</title><imgURL>http://img.games-host.example/disco.png</imgURL>" +
			"<desc>Two new levels.</desc><linkURL>http://www.games-host.example/disco</linkURL></highlight></i>");
		// The bytes are a PNG signature and the start of an IHDR chunk; width and height are
		// big-endian 32-bit values ending at offsets 19 and 23, so this header declares 200 by 100
		// pixels.
		byte[] png = new byte[33];
		Encoding.ASCII.GetBytes("\x89PNG\r\n\x1a\n\0\0\0\rIHDR").CopyTo(png, 0);
		png[19] = 200;
		png[23] = 100;
		server.files["/disco.png"] = png;

		GameState gameState = Run.Boot(server.proxy);
		Engine.Run(6.1f);
		// The image path is expected twice, after the XML, and the list must hold exactly these
		// three requests.
		Assert.Equal(new[] { "/static/DrunkFight.xml", "/disco.png", "/disco.png" }, server.requested);
		Assert.Equal("Two new levels.", gameState.newsData.newsHilightText);
		Assert.Equal((200, 100), (gameState.newsData.newsHilightImg.width, gameState.newsData.newsHilightImg.height));
		// The image button must be drawn two lines after the title, and the title must not be the
		// first line drawn.
		int title = Engine.Drawn.IndexOf("LayoutLabel \"Disco update\" Header small");
		Assert.True(title > 0);
		Assert.Equal("LayoutButton \"disco.png\" newsImg", Engine.Drawn[title + 2]);
		Assert.Contains("LayoutLabel \"Two new levels.\" Paragraph", Engine.Drawn);

		int queued = GA_Queue.items.Count;
		Run.Click("newsImg");
		Assert.Equal(new[] { "http://www.games-host.example/disco" }, Engine.Opened);
		Assert.Equal("Player:OpenNewsHilight", GA_Queue.items[queued].fields["event_id"]);
	}

	[Fact]
	public void FailedDownloadShowsNoHighlight() {
		GameState gameState = null;
		// Run.Output captures the console, where the failed download reports its error.
		string output = Run.Output(() => gameState = Run.ToNews());
		Assert.Contains("Error: Err: ", output);
		Assert.Same(gameState.state_news, gameState.currentState);
		// Filling in an image and text by hand after the failure checks that the page keeps the
		// highlight off even when data is present, not only when it is empty.
		gameState.newsData.newsHilightImg = new Texture2D(8, 8);
		gameState.newsData.newsHilightText = "Never shown";
		Engine.Step();
		Assert.Contains("LayoutButton ControlsBtn", Engine.Drawn);
		Assert.DoesNotContain(Engine.Drawn, line => line.Contains("newsImg") || line.Contains("Paragraph"));
	}
}
