// Runs the built host as a user does: a process over a data folder, a command script on standard
// input, optionally the config server on a free port through http_proxy; returns what it printed.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class HostRun
{
	/// <summary>
	/// Each call makes a new, uniquely named folder under the test data path, so runs never see
	/// each other's saved files.
	/// </summary>
	public static string NewDataPath()
	{
		string dir = Path.Combine(TestWorld.DataPath, "host-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>
	/// Starts Host.dll from beside the test assembly under dotnet, with the data path and seed
	/// passed through the environment. Any inherited http_proxy is cleared, so the host reaches the
	/// config server only when one is started here. The script is sent with a closing quit so the
	/// host exits.
	/// </summary>
	public static string Run(string script, string dataPath = null, bool configServer = false, int seed = 1)
	{
		ProcessStartInfo host = Info("dotnet", Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Host.dll"), null);
		host.Environment["GAME_DATA_PATH"] = dataPath ?? NewDataPath();
		host.Environment["GAME_SEED"] = seed.ToString();
		host.Environment.Remove("http_proxy");
		Process server = null;
		try
		{
			if (configServer)
			{
				// Port 0 lets the system pick a free port; the listener is stopped at once so the
				// Python server can bind that port.
				TcpListener l = new TcpListener(IPAddress.Loopback, 0);
				l.Start();
				int port = ((IPEndPoint)l.LocalEndpoint).Port;
				l.Stop();
				server = Process.Start(Info("python3", "server.py " + port, ServerDir()));
				// Polls up to 100 times at 50 ms, about five seconds; if the server never accepts,
				// the host is still started and pointed at it.
				for (int i = 0; i < 100 && !Accepts(port); i++)
					System.Threading.Thread.Sleep(50);
				host.Environment["http_proxy"] = "http://127.0.0.1:" + port;
			}
			using (Process p = Process.Start(host))
			{
				// Both output streams are drained asynchronously before input is written, so a
				// host that fills a pipe cannot stall while the test waits; standard error is read
				// only to keep it flowing.
				var output = p.StandardOutput.ReadToEndAsync();
				p.StandardError.ReadToEndAsync();
				p.StandardInput.Write(script + "\nquit\n");
				p.StandardInput.Close();
				if (!p.WaitForExit(60000))
				{
					// Kill(true) ends the whole process tree, not just dotnet.
					p.Kill(true);
					throw new TimeoutException("host did not end");
				}
				// The process has exited by now, so the read task finishes with everything it
				// printed.
				return output.Result;
			}
		}
		finally
		{
			if (server != null)
			{
				server.Kill(true);
				server.Dispose();
			}
		}
	}

	static ProcessStartInfo Info(string file, string args, string dir)
	{
		ProcessStartInfo i = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardInput = true,
			RedirectStandardOutput = true, RedirectStandardError = true, StandardOutputEncoding = Encoding.UTF8 };
		if (dir != null)
			i.WorkingDirectory = dir;
		return i;
	}

	static string ServerDir()
	{
		// Walks up from the test binaries' folder to the first ancestor that holds
		// stubs/config-server/server.py.
		for (string d = AppContext.BaseDirectory; d != null; d = Path.GetDirectoryName(d))
			if (File.Exists(Path.Combine(d, "stubs", "config-server", "server.py")))
				return Path.Combine(d, "stubs", "config-server");
		throw new DirectoryNotFoundException("stubs/config-server");
	}

	static bool Accepts(int port)
	{
		try
		{
			using (TcpClient c = new TcpClient())
			{
				c.Connect(IPAddress.Loopback, port);
				return true;
			}
		}
		catch (SocketException)
		{
			return false;
		}
	}
}
