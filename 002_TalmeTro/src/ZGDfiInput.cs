/*
 * Text field that builds a text buffer from typed characters, shows it on the ZGDfiLabel on the
 * same object, and reports each change and each click to an input delegate. Activate turns input
 * on or off and, on Android and iOS, opens a touch keyboard. While the field is active, Update
 * reads that keyboard or Input.inputString. While active, a repeating BlinkCursor call adds a bar
 * to the label, blinking every half second, and turning input off cancels it. Start must run
 * before Activate or Update, because it fetches the label and fills the buffer from the label's
 * text.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(ZGDfiLabel))]
internal class ZGDfiInput : MonoBehaviour
{
    private const char _cursorEnabled = '|';
    private const char _cursorDisabled = ' ';

    public bool isPassword = false;
    public GameObject goDelegate = null;

    private ZGDfiLabel _label = null;

    private char _cursor = _cursorDisabled;
    private string _enteredText = string.Empty;
    private bool _blinkStarted = false;

    private ZGDfiIInputDelegate _inputDelegate = null;
    private TouchScreenKeyboard _keyBoard = null;

    /// <summary>
    /// Update and TryEnterText do nothing while this is false. Of the methods shown, only Activate
    /// changes it.
    /// </summary>
    [SerializeField]
    private bool _isActive = false;

    /// <summary>
    /// The values match TouchScreenKeyboardType one to one, so Activate can cast between the two
    /// enums directly.
    /// </summary>
    public enum KeyboardType
    {
        Default = (int)TouchScreenKeyboardType.Default,
        ASCIICapable = (int)TouchScreenKeyboardType.ASCIICapable,
        NumbersAndPunctuation = (int)TouchScreenKeyboardType.NumbersAndPunctuation,
        URL = (int)TouchScreenKeyboardType.URL,
        NumberPad = (int)TouchScreenKeyboardType.NumberPad,
        PhonePad = (int)TouchScreenKeyboardType.PhonePad,
        NamePhonePad = (int)TouchScreenKeyboardType.NamePhonePad,
        EmailAddress = (int)TouchScreenKeyboardType.EmailAddress,
    }

    #region mono
    public void Start()
    {
        _label = GetComponent<ZGDfiLabel>();
        _inputDelegate =
            JalriNor.Unity3d.UGameObjectExt.TryGetScriptOfType<ZGDfiIInputDelegate>(goDelegate);

        _cursor = _cursorDisabled;
        // Fills the buffer from the label's starting text, so typing appends to it.
        _enteredText = _label.text;
    }

    private void Update()
    {
        if (_isActive)
        {
            TryChangeBlinkState();

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                string lastChar = null;
                // Only the lengths are compared. A longer keyboard text enters its last character,
                // a shorter one enters a backspace, and equal lengths do nothing. Example: buffer
                // "ab" with keyboard "abc" enters "c", and keyboard "a" removes "b".
                if (_keyBoard.text.Length > _enteredText.Length)
                    lastChar = _keyBoard.text.Substring(_keyBoard.text.Length - 1, 1);
                else if (_keyBoard.text.Length < _enteredText.Length)
                    lastChar = char.ConvertFromUtf32((int)KeyCode.Backspace);
                else
                    lastChar = null;

                if (lastChar != null)
                {
                    TryEnterText(lastChar);
                }
            }
            else
            {
                TryEnterText(Input.inputString);
            }
        }
    }
    #endregion

    #region properties
    public bool isActive { get { return _isActive; } }
    public string text { get { return _enteredText; } set { _enteredText = value; } }
    #endregion

    public void Activate(bool isActive, KeyboardType keyType)
    {
        _isActive = isActive;

        if (_isActive)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Password fields ignore keyType and open the default keyboard with its secure
                // (masked) flag set.
                if (isPassword)
                    _keyBoard = TouchScreenKeyboard.Open(_enteredText, TouchScreenKeyboardType.Default, false, false, true);
                else
                    _keyBoard = TouchScreenKeyboard.Open(_enteredText, (TouchScreenKeyboardType)keyType);
            }
        }

        // Starts or stops blinking to match the new state. Because of _blinkStarted, repeated
        // calls with the same state change nothing.
        TryChangeBlinkState();
    }

    public void Activate(bool isActive)
    {
        Activate(isActive, KeyboardType.Default);
    }

    #region blinking
    private void BlinkCursor()
    {
        if (_cursor == _cursorEnabled)
        {
            _cursor = _cursorDisabled;
        }
        else
        {
            _cursor = _cursorEnabled;
        }

        // The label is rebuilt from the buffer on every tick, so the cursor character is never
        // stored in _enteredText.
        _label.text = string.Format("{0}{1}", _enteredText, _cursor);
    }
    #endregion

    #region handle input
    private void TryEnterText(string text)
    {
        if (_isActive)
        {
            foreach (char c in text)
            {
                // A backspace on an empty buffer changes nothing, but the label and the delegate
                // are still updated for that character.
                if (c == (char)KeyCode.Backspace)
                {
                    if (_enteredText.Length > 0)
                    {
                        _enteredText = _enteredText.Substring(0, _enteredText.Length - 1);
                    }
                }
                else
                {
                    _enteredText += c;
                }

                _label.text = _enteredText;
                if (_inputDelegate != null)
                {
                    // Runs once per character, so a frame that brings three characters notifies
                    // the delegate three times.
                    _inputDelegate.HandleChangeText(this);
                }
            }
        }
    }
    #endregion

    private void TryChangeBlinkState()
    {
        if (_isActive)
        {
            if (!_blinkStarted)
            {
                // The string must match BlinkCursor's method name, because Unity finds the method
                // by that name.
                InvokeRepeating("BlinkCursor", 0.5f, 0.5f);
                _blinkStarted = true;
            }
        }
        else
        {
            if (_blinkStarted)
            {
                CancelInvoke("BlinkCursor");
                _blinkStarted = false;

                // Puts back the blank cursor so the label ends with a space and not a leftover
                // bar.
                _cursor = _cursorDisabled;
                _label.text = string.Format("{0}{1}", _enteredText, _cursor);
            }
        }
    }

    /// <summary>
    /// Clicks are passed on to the delegate whether or not the field is active.
    /// </summary>
    public virtual void OnClick()
    {
        if (_inputDelegate != null)
        {
            _inputDelegate.HandleInputClick(this);
        }
    }
}
