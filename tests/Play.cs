using System.IO;
using System.Linq;
using Xunit;

// Engine and game keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the host's own command handling, with a prefs file of its own.</summary>
public sealed class Play
{
    public readonly string Prefs;
    public readonly Host Host;

    public Play(string prefs = null)
    {
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Host = new Host(Prefs);
    }

    public static Play NewGame()
    {
        var play = new Play();
        play.Do("click NewGame", "click Confirm", "wait 0.02");
        return play;
    }

    public string Do(params string[] commands) => string.Concat(commands.Select(Host.Run));

    public string Show() => Host.Run("show");

    /// <summary>The text that show prints for that name, or null when it is not shown.</summary>
    public string Text(string name) =>
        Show().Split('\n').Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).FirstOrDefault();

    /// <summary>The reward card that offers this text, or null.</summary>
    public string Card(string text) =>
        new[] { "Reward1", "Reward2", "Reward3" }.FirstOrDefault(c => Text(c + "Text")?.Contains(text) == true);
}
