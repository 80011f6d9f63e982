using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Debug console that slides in and out with the slash key and keeps only the last lines of output.
/// </summary>
public class FPSConsole : Singleton<FPSConsole>
{
    /// <summary>
    /// Target position of the panel - based of visibility.
    /// </summary>
    private Vector3 m_TargetAnchoredPosition = Vector3.zero;

    public bool m_IsVisible = false;

    /// <summary>
    /// The console console panel reference.
    /// </summary>
    public RectTransform m_PanelTransform;

    /// <summary>
    /// The console root canvas.
    /// </summary>
    public Canvas m_Canvas;

    /// <summary>
    /// The text component for the meh to like read bro.
    /// </summary>
    public Text m_GameInfoText;

    /// <summary>
    /// Max lines per console input. Tiny mistake and you might have to scroll.
    /// </summary>
    const int CONSOLE_TEXT_MAX_LINES = 10;

    /// <summary>
    /// Unity Event System.
    /// </summary>
    public EventSystem m_EventSystem;

    /// <summary>
    /// The text lines component up top.
    /// </summary>
    public Text m_ConsoleText;

    /// <summary>
    /// The input field... all the fun was with this later... that... I... didn't... continue...
    /// </summary>
    public InputField m_ConsoleInputField;

	/// <summary>
	/// The canvas is activated here so the console's UI is live before Start hides the panel.
	/// </summary>
	private void Awake()
    {
        // Make sure the debug Canvas is enabled so it gets awake and init'd.
        m_Canvas.gameObject.SetActive(true);
    }

	// Use this for initialization
	void Start ()
    {
        m_GameInfoText.text = "FPSEngine Alpha Version 1.0";
        m_EventSystem = EventSystem.current;
        // Starts hidden, with the panel target moved up by its own height.
        SetVisible(false);
	}

    void SetVisible(bool visible)
    {
        m_IsVisible = visible;

        // Determine where this console panel should animate to.
        m_TargetAnchoredPosition = m_IsVisible ? Vector3.zero : new Vector3(0.0f, m_PanelTransform.rect.height, 0.0f);

        if (m_IsVisible)
        {
            // When setting visible, select the input field.
            m_EventSystem.SetSelectedGameObject(m_ConsoleInputField.gameObject);
            // Clears any text left in the field from before it was hidden.
            m_ConsoleInputField.text = "";
        }
        else
        {
            // When setting hidden, remove all ui focus.
            m_EventSystem.SetSelectedGameObject(null);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(Input.GetKeyDown(KeyCode.Slash))
        {
            SetVisible(!m_IsVisible);
        }

        // Moves at most 50 units per frame, so the slide speed depends on frame rate.
        m_PanelTransform.anchoredPosition = Vector3.MoveTowards(m_PanelTransform.anchoredPosition, m_TargetAnchoredPosition, 50f);

        if (m_IsVisible)
        {
            // Select the input field again.
            m_EventSystem.SetSelectedGameObject(m_ConsoleInputField.gameObject);

            // Check for return key. Take me to the main OG Original Function.
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                // The command is handled before the field is cleared, since LogCommand reads this
                // text.
                LogCommand(m_ConsoleInputField.text);

                // do before clearing
                m_ConsoleInputField.text = "";
            }

            // refocus field
            m_ConsoleInputField.Select();
            // Focus is forced every frame while the console is visible, so other UI cannot take
            // it.
            m_ConsoleInputField.ActivateInputField();
        }
    }
	
	public void Log(string text)
    {
        if(string.IsNullOrEmpty(text))
        {
            return;
        }

        // A newline is added only between entries, never before the first one.
        if(m_ConsoleText.text.Length > 0)
        {
            m_ConsoleText.text += "\n";
        }

        // Append output.
        m_ConsoleText.text += text;

        //max lines and trim
        string trimmed = m_ConsoleText.text;
        string[] lines = trimmed.Split('\n');
        trimmed = "";
        // Walks backward over the last CONSOLE_TEXT_MAX_LINES lines; for example 12 lines keep
        // indexes 11 down to 2.
        for(int i=lines.Length-1; i >= Mathf.Max(0, lines.Length - CONSOLE_TEXT_MAX_LINES); i--)
        {
            string line = lines[i];
            if(trimmed.Length > 0)
            {
                line += "\n";
            }
            // Each line is inserted at the front, so the original order is kept.
            trimmed = trimmed.Insert(0, line);
        }

        m_ConsoleText.text = trimmed;
    }

    public void LogCommand(string text)
    {
        Log(text);

        // Read command.
        string[] command_and_args = (text.ToLower() + " ").Split(new char[] { ' ' }, 2);
        if (command_and_args.Length == 0) return;

        // Take me to the DEBUG.LOG
        Debug.Log("command ? " + command_and_args[0]);

        string command = command_and_args[0].Trim();
        // Clearing happens after the command itself was logged, so the echo is wiped too.
        if (command == "clear")
        {
            m_ConsoleText.text = "";
            return;
        }
        else if (command == "give")
        {
            // Take me to the Debug Output.
            if (command_and_args.Length > 1)
            {
                Debug.Log("command value ? " + command_and_args[1]);

                string value = command_and_args[1].Trim();
                switch (value)
                {
                    // Bare "give" reaches here with an empty argument after trimming.
                    case "":
                        Log("what do you want?");
                        return;
                    case "all":
                        FPS.WeaponController.Instance.RefillAllAmmo();
                        FPS.WeaponController.Instance.UnlockAllWeapons();
                        Log("puny human");
                        return;
                    case "ammo":
                        FPS.WeaponController.Instance.RefillAllAmmo();
                        Log("here's your ammo");
                        return;
                    case "weapons":
                        FPS.WeaponController.Instance.UnlockAllWeapons();
                        Log("here are your tools");
                        return;
                    default:
                        Log("Unknown command: " + text);
                        break;
                }
            }
        }
    }
}
