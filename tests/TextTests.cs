/*
 * Checks text lookup from the shipped data. UITextHandler fills a Text with every language of its
 * key, and TextManager answers single lookups in the first language. TextManagerGS answers from
 * its rows with case ignored, and returns the key itself when nothing matches.
 */
using QUARILOR.TextManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Level;

namespace Tests
{
    /// <summary>E8: TextManager from the shipped config and text data, its handler and bridge; TextManagerGS rows.</summary>
    public class TextTests : EngineTest
    {
        [Fact]
        public void TextManagerAnswersInTheFirstLanguageAndUITextHandlerShowsEveryLanguage()
        {
            var root = Root();
            var label = Child(root, "Label").AddComponent<Text>();
            label.text = "before";
            Add<UITextHandler>(label.gameObject, ("m_TextField", label), ("m_Key", "Paused"));
            var missing = Child(root, "Missing").AddComponent<Text>();
            missing.text = "before";
            // A key with no entry leaves the field's text as it was, here "before".
            Add<UITextHandler>(missing.gameObject, ("m_TextField", missing), ("m_Key", "nothing"));
            root.SetActive(true);
            EngineHost.Step();

            Assert.Equal("Paused\nPausiert", label.text);
            Assert.Equal("before", missing.text);
            Assert.Equal("Map complete", TextManager.Get("MAP_COMPLETE"));
            // An unknown key comes back lower-cased, whereas TextManagerGS below returns an
            // unknown key with its case kept.
            Assert.Equal("no_such_key", TextManager.Get("No_Such_Key"));
            Assert.Equal(new[] { "Kills", "Abschüsse" }, TextManager.GetAll("Kills"));
            Assert.Equal("Paused", TextManagerBridge.GetText(FPS.GameState.Paused));
            AssertNoExceptions();
        }

        [Fact]
        public void TextManagerGSAnswersFromItsRowsWithoutCaseAndTheKeyWhenUnknown()
        {
            var root = Root();
            root.AddComponent<TextTest>();
            root.SetActive(true);
            EngineHost.Step();

            // The TextTest component logs this line on its first step.
            Assert.Contains((LogType.Log, "STATLevel 1 key"), EngineHost.Log);
            Assert.Equal("Key card", TextManagerGS.Get("keycard"));
            Assert.Equal("Unknown_Key", TextManagerGS.Get("Unknown_Key"));
            // CurrentLanguage is static, so the finally block puts English back even when the
            // assertion fails, which keeps other tests on English.
            TextManagerGS.CurrentLanguage = TextManagerGS.Language.Spanish;
            try
            {
                Assert.Equal("Tarjeta de acceso", TextManagerGS.Get("KeyCard"));
            }
            finally
            {
                TextManagerGS.CurrentLanguage = TextManagerGS.Language.English;
            }
            AssertNoExceptions();
        }
    }
}
