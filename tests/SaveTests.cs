using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

#pragma warning disable SYSLIB0011
public class SaveTests
{
    static void Write(string file, object graph)
    {
        using (var stream = new FileStream(Path.Combine(Application.dataPath, file), FileMode.Create))
        {
            new BinaryFormatter().Serialize(stream, graph);
        }
    }

    [Fact]
    public void TheFirstStartWritesANewSaveThatALaterStartReads()
    {
        Play.Boot();
        var written = (SaveState)SaveManager.LoadSave();
        Assert.Equal(0, written.level);
        Assert.Empty(written.objects);

        written.level = 6;
        Write("DETERMINATION.save", written);
        Play.Boot(null, Application.dataPath);
        Assert.Equal(6, ((SaveState)SaveManager.save).level);
    }

    [Fact]
    public void TheFirstStartWritesDefaultPreferencesThatALaterStartReads()
    {
        Play.Boot();
        Assert.Equal(10, ((PlayerPrefs)PrefManager.LoadPrefs()).volume);

        Write("PlayerPreferences.pref", new PlayerPrefs { volume = 3 });
        Play.Boot(null, Application.dataPath);
        Assert.Equal(3, PrefManager.getPlayerPrefs().volume);
    }

    [Fact]
    public void FilesHoldingATypeThatIsNotTheGamesAreRefused()
    {
        Play.Boot();
        Write("DETERMINATION.save", new List<string> { "not a save" });
        Assert.Throws<SerializationException>(() => SaveManager.LoadSave());
        Write("PlayerPreferences.pref", new List<string> { "not prefs" });
        Assert.Null(PrefManager.LoadPrefs());
    }
}
