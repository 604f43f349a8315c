using System;
using System.IO;
using GameServerStub;
using UnityEngine;

/// <summary>
/// One game session as the host runs it, in an AppDomain of its own, so that the game's static state
/// (singletons, tables, the engine) starts anew for each test. Each test gets its own save folder.
/// </summary>
public class Game : IDisposable {
	private readonly AppDomain domain;
	private readonly Driver driver;
	public readonly string SaveFolder;

	/// <param name="args">The host's arguments; "save=DIR" starts on a kept save folder, else a new one is made.</param>
	public Game(params string[] args) {
		string save = Array.Find(args, arg => arg.StartsWith("save="));
		SaveFolder = save != null ? save.Substring(5) : Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		if (save == null) {
			Array.Resize(ref args, args.Length + 1);
			args[args.Length - 1] = "save=" + SaveFolder;
		}
		domain = AppDomain.CreateDomain("game", null, AppDomain.CurrentDomain.SetupInformation);
		driver = (Driver)domain.CreateInstanceAndUnwrap(typeof(Driver).Assembly.FullName, typeof(Driver).FullName, false, 0, null, new object[] { args }, null, null);
	}

	/// <summary>Typed commands, each followed by the frames it asks for; returns what they print.</summary>
	public string Do(params string[] commands) {
		return driver.Do(commands);
	}

	/// <summary>Runs frames until the text shows on the screen (at most the given frames); returns the screen.</summary>
	public string WaitFor(string text, int frames = 600) {
		return driver.WaitFor(text, frames);
	}

	public string Log {
		get { return driver.Log(); }
	}

	public int ForcedCode {
		set { driver.SetForcedCode(value); }
	}

	/// <summary>Sets a field of the signed-in player's state on the server stand-in (stubs/server/User.cs).</summary>
	public void SetPlayer(string field, object value) {
		driver.SetPlayer(field, value);
	}

	/// <summary>The billing stand-in's answer to a purchase: paid, or unpaid (the default).</summary>
	public bool StorePays {
		set { driver.SetStorePays(value); }
	}

	public void Dispose() {
		driver.Dispose();
		AppDomain.Unload(domain);
	}
}

/// <summary>The session's side of <see cref="Game"/>, inside its AppDomain.</summary>
public class Driver : MarshalByRefObject {
	private readonly HostSession session;

	public Driver(string[] args) {
		session = new HostSession(args);
	}

	public string Do(string[] commands) {
		return session.Do(commands);
	}

	public string WaitFor(string text, int frames) {
		string screen = session.ScreenText();
		for (int i = 0; i < frames && !screen.Contains(text); i++) {
			session.Step();
			screen = session.ScreenText();
		}
		return screen;
	}

	public string Log() {
		return string.Join("\n", EngineLoop.Log);
	}

	public void SetForcedCode(int code) {
		session.Server.ForcedCode = code;
	}

	public void SetPlayer(string field, object value) {
		User user = session.Server.FindUser(AccessInstance<SystemInstance>.getComponent().GetUserId.user_id);
		typeof(User).GetField(field).SetValue(user, value);
	}

	public void SetStorePays(bool pays) {
		Prime31.GoogleIAB.testPays = pays;
	}

	public void Dispose() {
		session.Dispose();
	}
}
