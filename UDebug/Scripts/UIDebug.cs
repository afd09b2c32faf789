using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

namespace UDebug
{
    /// <summary>
    /// A debugging tool which display the logs text on mobile devices in development.
    /// Dependencies : Canvas, UGUI
    /// </summary>
    public class UIDebug : MonoBehaviour
    {

        // ======================================================================

        #region CONST VARIABLES

        private const bool DEFAULT_DEBUG_ON_OFF_MODE = false;

        // Default game resolution
        public const float DEFAULT_DEBUG_WIDTH = 1136.0f; 
        public const float DEFAULT_DEBUG_HEIGHT = 640.0f;

        public const string BLANK_SPRITE_PATH = "Blank";            // Only blank sprite is used for now.
        public const string ICON_SPRITE_PATH = "Icon";              // The icon to display on the debug button (the toggle) instead of plain color.
        public const string ICON_ERASER_SPRITE_PATH = "Eraser";     // The icon to display on the clear log button instead of plain color.

        public const float TOGGLE_AND_BUTTON_SIZE = 50.0f;          // The side of toggle and clear logs button.

        public const int TEXT_LOG_FONT_SIZE = 30;                   // The default font size of text log. 
        /// <summary>
        /// Checked before each log is added, so one text can end past this limit by up to one log's
        /// length.
        /// </summary>
        public const int MAX_CHARACTERS_LENGTH_FOR_TEXT = 16000;    // The text log could'nt be render if it exceed this character number.

        #endregion // CONST VARIABLES



        // ======================================================================

        #region INSTANCE

        // UIDebug is a singleton.
        private static UIDebug _instance;
        /// <summary>
        /// Created on first access, with its own canvas, scaler and raycaster. Unity's null check
        /// also treats a destroyed instance as null, so a new one is built then.
        /// </summary>
        public static UIDebug Instance {
            get {
                if (_instance == null) {

                    GameObject uiDebugRootGO = new GameObject(typeof(UIDebug).ToString(),
                        typeof(Canvas),
                        typeof(CanvasScaler),
                        typeof(GraphicRaycaster));

                    _instance = uiDebugRootGO.AddComponent<UIDebug>();

                    // This makes UIDebug persist between scenes .. however it also means
                    // that all static variables of this class act as persistent globals,
                    // rather than being reinitialized each time a new scene is loaded.
                    DontDestroyOnLoad(_instance);
                }

                return _instance;
            }
        }

        #endregion // INSTANCE
        

        // ======================================================================

        #region EVENT OBSERVERS

        public delegate void OnLogInsertedEvent(string tag_, string logs_);
        private OnLogInsertedEvent _onLogInsertedCallback = null;

        #endregion // EVENT OBSERVERS



        // ======================================================================

        #region PROPERTIES
        /// <summary>
        /// Is this debug system active?
        /// </summary>
        public static bool IsActive { get; set; }

        /// <summary>
        /// Set debug on/off.
        /// </summary>
        public bool IsShow {
            get {
                // The toggle exists only once setup has finished; reading or setting this earlier
                // meets a null reference.
                return _toggleOnOff.isOn;
            }

            set {
                // Setting isOn fires OnToggleOnOffChanged, which colours the toggle and shows or
                // hides the panel.
                _toggleOnOff.isOn = value;
            }
        }

        #endregion // PROPERTIES
        

        // ======================================================================

        #region PRIVATE VARIABLES

        private bool _isSetupDone;                              // Is setup done?
        private GameObject _debugViewPanel;                     // A reference to debug view panel to show or hide it.
        private RectTransform _logsHolder;                      // A holder for all text logs.
        private Text _currentText;                              // The current text, for which new logs going to place.       
        private List<Text> _textList = new List<Text>();        // To handle existing text elements.
        private ScrollRect _scrollRect;                         // Reference to scroll rect for logs panel.
        private Toggle _toggleOnOff;                            // Reference to the toggle to show or hide debug view.
        private Image _toggleBackgroundImage;                   // Reference to the toggle's background image to change the background color.

        public readonly Color TOGGLE_OFF_COLOR = new Color(1.0f, 0.0f, 0.0f, 0.7f); // Red
        public readonly Color TOGGLE_ON_COLOR = new Color(0.0f, 1.0f, 0.0f, 0.7f); // Green

        #endregion // PRIVATE VARIABLES


        // ======================================================================

        #region PRIVATE VARIABLES FROM API

        private Dictionary<string, Color> _colorTags = new Dictionary<string, Color>();
        /// <summary>
        /// The two queues move in step: InsertLog adds to both and Update takes from both, so each
        /// tag stays paired with its text.
        /// </summary>
        private Queue<string> _tagQueueList = new Queue<string>();
        private Queue<string> _textQueueList = new Queue<string>();

        private int _fontSize = TEXT_LOG_FONT_SIZE;

        #endregion // PRIVATE VARIABLES FROM API



        // ======================================================================

        #region UNITY CALLBACK FUNCTIONS


        /// <summary>
        /// Unity callback function.
        /// </summary>
        /// <returns>IEnumerator</returns>
        IEnumerator Start()
        {
            // Start runs as a coroutine. The event system is set up before the viewer, and each
            // step finishes before the next begins.
            if (IsActive)
            {
                // Set this on UI so it only render on that layer for better performance, this should be done also on children.
                gameObject.layer = LayerMask.NameToLayer("UI");

                yield return StartCoroutine("SetupEventSystem");
                yield return StartCoroutine("SetupUIDebug");
            }
        }


        /// <summary>
        /// Unity callback function.
        /// </summary>
        /// <param name="level_">The Scene that was loaded</param>
        /// <returns>IEnumerator</returns>
        IEnumerator OnLevelWasLoaded(int level_)
        {
            // Runs after each scene load. The viewer itself persists, so only the event system is
            // made again.
            if (IsActive)
            {
                // Unity destroy the event system when you change scene, so you gotta revived it.
                yield return StartCoroutine("SetupEventSystem");
            }
        }
        

        /// <summary>
        /// Unity callback function.
        /// </summary>
        void Update()
        {
            if (IsActive && _isSetupDone)
            {
                // Only one log leaves the queue per frame, so a burst of 10 logs takes 10 frames
                // to show.
                if (_tagQueueList.Count > 0 || _textQueueList.Count > 0)
                {
                    // Not use async method such as IEnumerator, because the frame rate drops whenever we use threads.
                    if (IsRequireCreateNewText())
                    {
                        TextLogsHandler();
                    }

                    string tag = _tagQueueList.Dequeue();
                    string txt = _textQueueList.Dequeue();

                    // Tags never added through AddTag are shown white.
                    if (_colorTags.ContainsKey(tag))
                    {
                        InsertColorLog(tag, txt, _colorTags[tag]);
                    }
                    else
                    {
                        InsertColorLog(tag, txt, Color.white);
                    }

                    // Every shown log scrolls the view to the newest line.
                    ScrollDebugLogsToEnd();
                }

            }
        }

        #endregion // UNITY CALLBACK FUNCTIONS



        // ======================================================================

        #region DEBUG FUNCTIONS

        /// <summary>
        /// Add a new tag with a specific color. 
        /// Note that if you an existing key, the color will not updated!
        /// </summary>
        /// <param name="tag_">a tag/key</param>
        /// <param name="color_">a color for a specific tag/key</param>
        public void AddTag(string tag_, Color color_)
        {
            if (IsActive)
            {
                // The first colour for a tag stays. Tags added while inactive are dropped, even if
                // the system is activated later.
                if (!_colorTags.ContainsKey(tag_))
                {
                    _colorTags.Add(tag_, color_);
                }
            }
        }

        /// <summary>
        /// Setup a callback when log inserted event called.
        /// </summary>
        /// <param name="onLogInsertedCallback_">The callback to be execute whenever log is inserted successfully</param>
        public void SetLogInsertCallback(OnLogInsertedEvent onLogInsertedCallback_)
        {
            // Replaces any earlier callback; null turns it off.
            _onLogInsertedCallback = onLogInsertedCallback_;
        }

        /// <summary>
        /// Set all new text log size. 
        /// This feature is work dynamically. So you could change the log size on runtime.
        /// </summary>
        /// <param name="fontSize_">The new font size for all log text, this will change all existing text with new size</param>
        public void SetTextSize(int fontSize_)
        {
            // Stored even while inactive, so texts made later use this size.
            _fontSize = fontSize_;

            if (IsActive)
            {
                StartCoroutine("UpdateExistingTextFontSizeCoroutine");
            }
        }

        /// <summary>
        /// Insert a new log inside UIDebug!
        /// You could also format the text with arguments.
        /// For example:
        ///     InsertLog("TutorialTag", "The tutorial is {0} and should be {1}.", "broken", "fixed"); 
        ///     ...will render "The tutorial is broken and should be fixed"
        /// 
        /// Note : Please specify the tag first instead!
        /// </summary>
        /// <param name="tag_">The text tag, to specify with color</param>
        /// <param name="logText_">The text you try to place</param>
        /// <param name="logTextParams_">Arguments for text log format</param>
        public void InsertLog(string tag_, string logText_, params object[] logTextParams_)
        {
            // Formatted whatever IsActive is, so braces in logText_ are read as format items even
            // with no arguments, and a lone brace throws FormatException.
            string txt = string.Format(logText_, logTextParams_);

            if (IsActive)
            {
                // While active, the callback fires later from InsertColorLog, when the log is
                // shown; while inactive, it fires here at once.
                _tagQueueList.Enqueue(tag_);
                _textQueueList.Enqueue(txt);
            }
            else
            {
                if (_onLogInsertedCallback != null)
                {
                    _onLogInsertedCallback(tag_, txt);
                }
            }
        }

        /// <summary>
        /// Clear all logs in the debug log viewer.
        /// </summary>
        public void ClearLogs()
        {
            if (IsActive)
            {
                StartCoroutine("ClearLogsCoroutine");
            }
        }

        #endregion // DEBUG FUNCTIONS



        // ======================================================================

        #region PUBLIC TEXT LOGS LOGIC FUNCTIONS

        /// <summary>
        /// Insert new colored log in debug view, this changes the current text (_currentText)
        /// </summary>
        /// <param name="tag_">A text tag, will show first</param>
        /// <param name="logText_">The log text</param>
        /// <param name="logColor_">The color of tag and text</param>
        private void InsertColorLog(string tag_, string logText_, Color logColor_)
        {
            // ToHtmlStringRGBA gives eight hex digits, so cyan becomes <color=#00FFFFFF>. The
            // callback gets the bare text without the markup.
            string newLogs = string.Format("<color=#{0}>[{1}]:{2}</color>\n", ColorUtility.ToHtmlStringRGBA(logColor_), tag_, logText_);
            _currentText.text += newLogs;
            
            if (_onLogInsertedCallback != null)
            {
                _onLogInsertedCallback(tag_, logText_);
            }
        }

        /// <summary>
        /// Check whether current text seems reach the limit, if it does, create new one.
        /// </summary>
        /// <returns>True if current text reach the limit or that the text is null, otherwise false</returns>
        private bool IsRequireCreateNewText()
        {
            // Null before the first log and after ClearLogs.
            if (_currentText == null)
            {
                return true;
            }

            return IsTextReachTheLimit(_currentText);
        }

        /// <summary>
        /// Trim the current text when it reached the limit and create a new text for the next logs.
        /// </summary>
        private void TextLogsHandler()
        {
            // Repeats the check Update made, so the method also works when called on its own.
            bool isNew = false;
            if (_currentText == null) 
            {
                isNew = true;
            }
            else 
            {
                isNew = IsTextReachTheLimit(_currentText);
                if (isNew)
                {
                    // Unity seem count line break when new line inserted as additional character, so we need to trim the
                    // unnecessary character.
                    _currentText.text = _currentText.text.TrimEnd( new char[] {'\n'} );
                }
            }

            if (isNew)
            {
                // Names count from the texts kept. After ClearLogs the list is empty, so numbering
                // starts at 1 again.
                string textNum = (_textList.Count + 1).ToString();
                _textList.Add(CreateTextLogs("Text - Logs " + textNum, _logsHolder));
                _currentText = _textList[_textList.Count - 1];
            }
        }

        /// <summary>
        /// Returns whether text seems exceed the limit or not. 
        /// </summary>
        /// <param name="text_">The text to compare with the limit</param>
        /// <returns>True if the text exceed the limit, otherwise false</returns>
        private bool IsTextReachTheLimit(Text text_)
        {
            // Reaching the limit exactly counts, so a text of 16000 characters takes no more logs.
            return text_.text.Length >= MAX_CHARACTERS_LENGTH_FOR_TEXT;
        }

        /// <summary>
        /// Create a logs text GameObject.
        /// </summary>
        /// <param name="name_">The text name to be insert</param>
        /// <param name="parent_">The parent/holder of debug viewer</param>
        /// <returns>The new text component</returns>
        private Text CreateTextLogs(string name_, RectTransform parent_)
        {
            // Anchored and pivoted at the top-left, so the layout group stacks the texts
            // downwards.
            GameObject textLogsGO = new GameObject(name_, typeof(RectTransform), typeof(Text));
            RectTransform textLogsRectTransform = textLogsGO.GetComponent<RectTransform>();
            textLogsRectTransform.SetParent(parent_, false);
            textLogsRectTransform.anchorMin = Vector2.up;
            textLogsRectTransform.anchorMax = Vector2.up;
            textLogsRectTransform.anchoredPosition = Vector2.zero;
            textLogsRectTransform.pivot = Vector2.up;
                
            Text textLogs = textLogsGO.GetComponent<Text>();
            textLogs.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
            textLogs.fontSize = _fontSize;
            // Overflow in both directions leaves long lines unwrapped and unclipped; the holder
            // grows to fit and the scrollbars move over it.
            textLogs.horizontalOverflow = HorizontalWrapMode.Overflow;
            textLogs.verticalOverflow = VerticalWrapMode.Overflow;
            textLogs.supportRichText = true;
            textLogs.text = string.Empty;

            return textLogs;
        }

        /// <summary>
        /// Scroll debug logs to the end.
        /// </summary>
        private void ScrollDebugLogsToEnd()
        {
            // This scroll to the lower place of debug logs view.
            _scrollRect.verticalNormalizedPosition = 0.0f;
            // Rebuilt now so the new position holds in this frame rather than after the next
            // layout pass.
            _scrollRect.Rebuild(CanvasUpdate.PreRender);
        }

        #endregion // PUBLIC TEXT LOGS LOGIC FUNCTIONS
        


        // ======================================================================

        #region COROUTINE

        /// <summary>
        /// Update existing text font size (dynamically).
        /// </summary>
        /// <returns>IEnumerator</returns>
        private IEnumerator UpdateExistingTextFontSizeCoroutine()
        {
            if (!_isSetupDone)
            {
                // Waits for setup so _textList is complete before it is walked.
                yield return StartCoroutine("WaitForSetupComplete");
            }

            foreach (Text txt in _textList)
            {
                txt.fontSize = _fontSize;
            }
        }

        /// <summary>
        /// Clear all debug logs.
        /// </summary>
        /// <returns>IEnumerator</returns>
        private IEnumerator ClearLogsCoroutine()
        {
            if (!_isSetupDone)
            {
                // Check for any impossible event for clearing logs before UIDebug ready.
                yield return StartCoroutine("WaitForSetupComplete");
            }

            // Destroy takes effect at the end of the frame. The list and the current text are
            // reset at once, so the next log makes a fresh text.
            foreach (Text txt in _textList)
            {
                Destroy(txt.gameObject);
            }
            
            _textList.Clear();
            
            _currentText = null;
        }

        /// <summary>
        /// A delegate to wait the setup complete.
        /// </summary>
        /// <returns>IEnumerator</returns>
        private IEnumerator WaitForSetupComplete()
        {
            while (!_isSetupDone)
            {
                // Yields one frame per check.
                yield return 0;
            }
        }

        #endregion // COROUTINE
        


        // ======================================================================

        #region DELEGATE CALLBACK


        /// <summary>
        /// A delegate callback to show or hide debug logs when toggle is changed.
        /// </summary>
        /// <param name="isOn_">Toggle value</param>
        private void OnToggleOnOffChanged(bool isOn_)
        {
            _toggleBackgroundImage.color = isOn_ ? TOGGLE_ON_COLOR : TOGGLE_OFF_COLOR;
            _debugViewPanel.SetActive(isOn_);
            // Showing the panel also jumps to the newest log.
            if (isOn_)
            {
                ScrollDebugLogsToEnd();
            }
        }

        /// <summary>
        /// A delegate callback to clear the logs when the erase log button is pressed.
        /// </summary>
        private void OnClearLogsButtonPressed()
        {
            ClearLogs();
        }

        #endregion // DELEGATE CALLBACK
        

        // ======================================================================

        #region BASIC SETUP

        /// <summary>
        /// Setup event system if it is not exists.
        /// </summary>
        /// <returns>IEnumerator</returns>
        private IEnumerator SetupEventSystem()
        {
            // Runs on start and after each scene load. A new event system is made only when the
            // scene has none, so an existing one is left alone.
            EventSystem esys = FindObjectOfType<EventSystem>();

            if (esys == null)
            {
                new GameObject("EventSystem - Created by UIDebug", typeof(EventSystem), typeof(StandaloneInputModule));
            }

            yield return 0;
        }

        /// <summary>
        /// Setup whole debug view interface.
        /// </summary>
        /// <returns>IEnumerator</returns>
        private IEnumerator SetupUIDebug()
        {
            // Counts the canvases present at setup, this one included at its default order, and
            // sits one above the highest. Canvases added later with a higher order draw over it.
            int highestCanvasSortingOrder = GetHighestCanvasSortingOrder();
            Canvas canvas = GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.sortingOrder = highestCanvasSortingOrder + 1;

            CanvasScaler canvasScaler = GetComponent<CanvasScaler>();
            // Scaled to a 1136 × 640 layout and matched fully on height, so the viewer is always
            // 640 units tall; a 1280-pixel-high screen gives a scale of 2.
            canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            canvasScaler.referenceResolution = new Vector2(DEFAULT_DEBUG_WIDTH, DEFAULT_DEBUG_HEIGHT);
            canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            canvasScaler.matchWidthOrHeight = 1.0f;
            canvasScaler.referencePixelsPerUnit = 100;

            GraphicRaycaster graphicRaycaster = GetComponent<GraphicRaycaster>();
            graphicRaycaster.ignoreReversedGraphics = true;
            graphicRaycaster.blockingObjects = GraphicRaycaster.BlockingObjects.None;

            // The panel is built before the toggle, so the toggle is the later child and draws
            // over the panel's top-right corner, and _debugViewPanel exists before the toggle can
            // change.
            yield return StartCoroutine("SetupDebugViewPanel", (RectTransform)transform);
            yield return StartCoroutine("SetupOnOffToggle", (RectTransform)transform);

            // Set last, after every part exists; Update and the waiting coroutines rely on it.
            _isSetupDone = true;
        }

        /// <summary>
        /// Returns highest canvas sorting order. This is used to display UIDebug on top of all UIs.
        /// </summary>
        /// <returns>Highest canvas sorting order</returns>
        private int GetHighestCanvasSortingOrder()
        {
            // Starts at 0, so negative sort orders are ignored and the viewer sits at order 1 or
            // higher.
            int highest = 0;

            Canvas[] canvases = FindObjectsOfType<Canvas>();
            foreach (Canvas c in canvases)
            {
                highest = Mathf.Max(highest, c.sortingOrder);
            }

            return highest;
        }
        
        #endregion // BASIC SETUP



        // ======================================================================

        #region SETUP DEBUG VIEWER

        /// <summary>
        /// Setup debug panel include logs text and vertical & horizontal scroll rect.
        /// </summary>
        /// <param name="parent_">The parent, in this case we need UIDebug</param>
        /// <returns>IEnumerator</returns>
        private IEnumerator SetupDebugViewPanel(RectTransform parent_)
        {
        
            GameObject panelDebugViewGO = new GameObject("Panel - Debug View", typeof(RectTransform), typeof(Image));
            _debugViewPanel = panelDebugViewGO;
            // Hidden from the start to match the toggle, which starts off.
            _debugViewPanel.SetActive(false);
            RectTransform panelDebugViewRT = panelDebugViewGO.GetComponent<RectTransform>();
            panelDebugViewRT.SetParent(parent_, false);
            panelDebugViewRT.anchorMin = Vector2.zero;
            panelDebugViewRT.anchorMax = Vector2.one;
            panelDebugViewRT.anchoredPosition = Vector2.zero;
            panelDebugViewRT.pivot = Vector2.up;
            // Stretched over the canvas, 320 units shorter, with the pivot at the top; on the
            // 640-unit-tall canvas that is the top half.
            panelDebugViewRT.sizeDelta = new Vector2(0, -320);
            Image panelDebugViewImage = panelDebugViewGO.GetComponent<Image>();
            panelDebugViewImage.sprite = Resources.Load<Sprite>(UIDebug.BLANK_SPRITE_PATH);
            panelDebugViewImage.color = new Color(0.0f, 0.0f, 0.0f, 0.8f);
            panelDebugViewImage.type = Image.Type.Sliced;
            panelDebugViewImage.fillCenter = true;

            // The scrollbars are built before the logs panel, which looks them up by name. The
            // clear button comes last so it draws over the logs.
            yield return StartCoroutine("SetupVerticalScrollbars", panelDebugViewRT);
            yield return StartCoroutine("SetupHorizontalScrollbars", panelDebugViewRT);
            yield return StartCoroutine("SetupLogsPanel", panelDebugViewRT);
            yield return StartCoroutine("SetupClearButton", panelDebugViewRT);
            
        }
        

        /// <summary>
        /// Setup vertical scrollbars.
        /// </summary>
        /// <param name="parent_">The parent, in this case we need the UIDebug</param>
        /// <returns>IEnumerator</returns>
        private IEnumerator SetupVerticalScrollbars(RectTransform parent_)
        {
           
            GameObject scrollbarVerticalGO = new GameObject("Scrollbar - Vertical", typeof(RectTransform), typeof(Image), typeof(Scrollbar));
            RectTransform scrollbarVerticalRT = scrollbarVerticalGO.GetComponent<RectTransform>();
            scrollbarVerticalRT.SetParent(parent_, false);
            scrollbarVerticalRT.anchorMin = Vector2.right;
            scrollbarVerticalRT.anchorMax = Vector2.one;
            // Sits on the right edge, 50 units down and 100 units shorter, leaving room for the
            // toggle above and the clear button below.
            scrollbarVerticalRT.anchoredPosition = new Vector2(0.0f, -(TOGGLE_AND_BUTTON_SIZE));
            scrollbarVerticalRT.pivot = Vector2.one;
            scrollbarVerticalRT.sizeDelta = new Vector2(10.0f, -(TOGGLE_AND_BUTTON_SIZE * 2.0f));
            Image scrollbarVerticalImage = scrollbarVerticalGO.GetComponent<Image>();
            scrollbarVerticalImage.sprite = Resources.Load<Sprite>(BLANK_SPRITE_PATH);
            scrollbarVerticalImage.color = Color.black;
            scrollbarVerticalImage.type = Image.Type.Sliced;
            scrollbarVerticalImage.fillCenter = true;
            Scrollbar scrollbarVertical = scrollbarVerticalGO.GetComponent<Scrollbar>();
            scrollbarVertical.interactable = true;
            scrollbarVertical.transition = Selectable.Transition.None;
            scrollbarVertical.direction = Scrollbar.Direction.BottomToTop;
            scrollbarVertical.size = 1.0f;
            yield return StartCoroutine("SetupScrollbarSlidingArea", scrollbarVerticalRT);
            // The handle is found by path, so it must exist first.
            scrollbarVertical.handleRect = (RectTransform)scrollbarVerticalRT.Find("Sliding Area/Handle");

        }

        /// <summary>
        /// Setup horizontal scrollbars.
        /// </summary>
        /// <param name="parent_">The parent, in this case we need the UIDebug</param>
        /// <returns>IEnumerator</returns>
        private IEnumerator SetupHorizontalScrollbars(RectTransform parent_)
        {
            GameObject scrollbarHorizontalGO = new GameObject("Scrollbar - Horizontal", typeof(RectTransform), typeof(Image), typeof(Scrollbar));
            RectTransform scrollbarHorizontalRT = scrollbarHorizontalGO.GetComponent<RectTransform>();
            scrollbarHorizontalRT.SetParent(parent_, false);
            scrollbarHorizontalRT.anchorMin = Vector2.zero;
            scrollbarHorizontalRT.anchorMax = Vector2.zero;
            scrollbarHorizontalRT.anchoredPosition = Vector2.zero;
            scrollbarHorizontalRT.pivot = Vector2.zero;
            // The width is read from the root once, at setup, and is not updated if the screen
            // size changes; the 50 units leave room for the clear button.
            scrollbarHorizontalRT.sizeDelta = new Vector2(((RectTransform)transform).sizeDelta.x - (TOGGLE_AND_BUTTON_SIZE), 10.0f);
            Image scrollbarHorizontalImage = scrollbarHorizontalGO.GetComponent<Image>();
            scrollbarHorizontalImage.sprite = Resources.Load<Sprite>(BLANK_SPRITE_PATH);
            scrollbarHorizontalImage.color = Color.black;
            scrollbarHorizontalImage.type = Image.Type.Sliced;
            scrollbarHorizontalImage.fillCenter = true;
            Scrollbar scrollbarHorizontal = scrollbarHorizontalGO.GetComponent<Scrollbar>();
            scrollbarHorizontal.interactable = true;
            scrollbarHorizontal.transition = Selectable.Transition.None;
            scrollbarHorizontal.direction = Scrollbar.Direction.LeftToRight;
            scrollbarHorizontal.size = 1.0f;
            yield return StartCoroutine("SetupScrollbarSlidingArea", scrollbarHorizontalRT);
            scrollbarHorizontal.handleRect = (RectTransform)scrollbarHorizontalRT.Find("Sliding Area/Handle");

            
        }

        /// <summary>
        /// Setup scrollbar's sliding area.
        /// </summary>
        /// <param name="parent_">The parent, in this case we need the scrollbars</param>
        /// <returns>IEnumerator</returns> 
        private IEnumerator SetupScrollbarSlidingArea(RectTransform parent_)
        {
            GameObject scrollbarSlidingAreaGO = new GameObject("Sliding Area", typeof(RectTransform));
            RectTransform scrollbarSlidingAreaRT = scrollbarSlidingAreaGO.GetComponent<RectTransform>();
            scrollbarSlidingAreaRT.SetParent(parent_, false);
            scrollbarSlidingAreaRT.anchorMin = Vector2.zero;
            scrollbarSlidingAreaRT.anchorMax = Vector2.one;
            scrollbarSlidingAreaRT.anchoredPosition = Vector2.zero;
            scrollbarSlidingAreaRT.pivot = new Vector2(0.5f, 0.5f);
            // Inset by 10 units on each side, half the handle's 20-unit size, so the handle stays
            // inside the bar at both ends.
            scrollbarSlidingAreaRT.sizeDelta = new Vector2(-20.0f, -20.0f);
            yield return StartCoroutine("SetupScrollbarHandle", scrollbarSlidingAreaRT);
        }

        /// <summary>
        /// Setup scrollbar's handle.
        /// </summary>
        /// <param name="parent_">The parent, in this case we need the sliding area</param>
        /// <returns>IEnumerator</returns>
        private IEnumerator SetupScrollbarHandle(RectTransform parent_)
        {
            GameObject scrollbarHandleGO = new GameObject("Handle", typeof(RectTransform), typeof(Image));
            RectTransform scrollbarHandleRT = scrollbarHandleGO.GetComponent<RectTransform>();
            scrollbarHandleRT.SetParent(parent_, false);
            scrollbarHandleRT.pivot = new Vector2(0.5f, 0.5f);
            scrollbarHandleRT.sizeDelta = new Vector2(20.0f, 20.0f);
            Image scrollbarHandleImage = scrollbarHandleGO.GetComponent<Image>();
            scrollbarHandleImage.sprite = Resources.Load<Sprite>(BLANK_SPRITE_PATH);
            scrollbarHandleImage.color = Color.white;
            scrollbarHandleImage.type = Image.Type.Sliced;
            scrollbarHandleImage.fillCenter = true;
            yield return 0;
        }

        /// <summary>
        /// Setup logs panel including holder/viewport and scroll rect.
        /// </summary>
        /// <param name="parent_">The parent, in this case we need the UIDebug</param>
        /// <returns>IEnumerator</returns>
        private IEnumerator SetupLogsPanel(RectTransform parent_)
        {
            GameObject panelLogsGO = new GameObject("Panel - Logs", typeof(RectTransform), typeof(Image), typeof(Mask), typeof(ScrollRect));
            RectTransform panelLogsRT = panelLogsGO.GetComponent<RectTransform>();
            panelLogsRT.SetParent(parent_, false);
            panelLogsRT.anchorMin = Vector2.zero;
            panelLogsRT.anchorMax = Vector2.one;
            panelLogsRT.anchoredPosition = Vector2.zero;
            panelLogsRT.pivot = Vector2.up;
            panelLogsRT.sizeDelta = new Vector2(-10.0f, -10.0f);      // This is to avoid any horizontal or vertical scrollbar overlap! XD
            Image panelLogsImage = panelLogsGO.GetComponent<Image>();
            panelLogsImage.sprite = Resources.Load<Sprite>(BLANK_SPRITE_PATH);
            panelLogsImage.color = Color.black;
            panelLogsImage.type = Image.Type.Sliced;
            panelLogsImage.fillCenter = true;
            Mask panelLogsMask = panelLogsGO.GetComponent<Mask>();
            // The mask clips the logs without drawing its own image.
            panelLogsMask.showMaskGraphic = false;
            yield return StartCoroutine("SetupLogsHolder", panelLogsRT);
            
            ScrollRect panelLogsScrollRect = panelLogsGO.GetComponent<ScrollRect>();
            // Found by the name SetupLogsHolder gives it, so the holder must be built first.
            panelLogsScrollRect.content = (RectTransform)panelLogsRT.Find("Holder - Logs");
            panelLogsScrollRect.horizontal = true;
            panelLogsScrollRect.vertical = true;
            panelLogsScrollRect.movementType = ScrollRect.MovementType.Clamped;
            panelLogsScrollRect.inertia = true;
            panelLogsScrollRect.decelerationRate = 0.135f;
            panelLogsScrollRect.scrollSensitivity = 1.0f;
            _scrollRect = panelLogsScrollRect;

            // Any scrollbar?
            panelLogsScrollRect.horizontalScrollbar = parent_.Find("Scrollbar - Horizontal").GetComponent<Scrollbar>();
            panelLogsScrollRect.verticalScrollbar = parent_.Find("Scrollbar - Vertical").GetComponent<Scrollbar>();
        }

        /// <summary>
        /// Setup logs holder.
        /// </summary>
        /// <param name="parent_">The parent, in this case we need the logs viewport</param>
        /// <returns>IEnumerator</returns>
        private IEnumerator SetupLogsHolder(RectTransform parent_)
        {
            GameObject logsHolderGO = new GameObject("Holder - Logs", typeof(RectTransform), typeof(VerticalLayoutGroup), typeof(ContentSizeFitter));
            RectTransform logsHolderRT = logsHolderGO.GetComponent<RectTransform>();
            logsHolderRT.SetParent(parent_, false);
            logsHolderRT.anchorMin = Vector2.up;
            logsHolderRT.anchorMax = Vector2.up;
            logsHolderRT.anchoredPosition = Vector2.zero;
            logsHolderRT.pivot = Vector2.up;
            _logsHolder = logsHolderRT;
            VerticalLayoutGroup logsHolderVLG = logsHolderGO.GetComponent<VerticalLayoutGroup>();
            logsHolderVLG.padding.left = 5;
            logsHolderVLG.childAlignment = TextAnchor.UpperLeft;
            logsHolderVLG.childForceExpandWidth = true;
            // The holder sizes itself to its texts, so the scroll range follows the logs.
            logsHolderVLG.childForceExpandHeight = true;
            ContentSizeFitter logsHolderFitter = logsHolderGO.GetComponent<ContentSizeFitter>();
            logsHolderFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            logsHolderFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

            yield return 0;
        }

        /// <summary>
        /// Setup log clear button.
        /// </summary>
        /// <param name="parent_">The parent, in this case we need the UIDebug</param>
        /// <returns>IEnumerator</returns>
        private IEnumerator SetupClearButton(RectTransform parent_)
        {
            GameObject buttonClearLogsGO = new GameObject("Button - Clear Logs", typeof(RectTransform), typeof(Image), typeof(Button));
            RectTransform buttonClearLogsRT = buttonClearLogsGO.GetComponent<RectTransform>();
            buttonClearLogsRT.SetParent(parent_, false);
            buttonClearLogsRT.anchorMin = Vector2.right;
            buttonClearLogsRT.anchorMax = Vector2.right;
            buttonClearLogsRT.anchoredPosition = Vector2.zero;
            buttonClearLogsRT.pivot = Vector2.right;
            buttonClearLogsRT.sizeDelta = Vector2.one * TOGGLE_AND_BUTTON_SIZE;
            Image buttonClearLogsImage = buttonClearLogsGO.GetComponent<Image>();
            buttonClearLogsImage.sprite = Resources.Load<Sprite>(BLANK_SPRITE_PATH);
            buttonClearLogsImage.color = Color.yellow;
            buttonClearLogsImage.type = Image.Type.Sliced;
            buttonClearLogsImage.fillCenter = true;
            Button buttonClearLogs = buttonClearLogsGO.GetComponent<Button>();
            buttonClearLogs.transition = Selectable.Transition.ColorTint;
            buttonClearLogs.targetGraphic = buttonClearLogsImage;
            var btnClrLogsColorBlock = buttonClearLogs.colors;
            btnClrLogsColorBlock.pressedColor = Color.gray;
            buttonClearLogs.colors = btnClrLogsColorBlock;
            // The listener goes through ClearLogs, which does nothing while inactive.
            buttonClearLogs.onClick.AddListener(OnClearLogsButtonPressed);

            yield return StartCoroutine("SetupClearLogsIcon", buttonClearLogsRT);
        }

        /// <summary>
        /// Setup clear log(s) button's icon.
        /// </summary>
        /// <param name="parent_">The parent, in this case we need the clear log(s) button</param>
        /// <returns>IEnumerator</returns>
        private IEnumerator SetupClearLogsIcon(RectTransform parent_)
        {
            GameObject iconClearLogsGO = new GameObject(ICON_SPRITE_PATH, typeof(RectTransform), typeof(Image));
            RectTransform iconClearLogsRT = iconClearLogsGO.GetComponent<RectTransform>();
            iconClearLogsRT.SetParent(parent_, false);
            iconClearLogsRT.anchorMin = Vector2.zero;
            iconClearLogsRT.anchorMax = Vector2.one;
            iconClearLogsRT.anchoredPosition = Vector2.zero;
            iconClearLogsRT.pivot = new Vector2(0.5f, 0.5f);
            iconClearLogsRT.sizeDelta = Vector2.zero;
            Image iconClearLogsImage = iconClearLogsGO.GetComponent<Image>();
            iconClearLogsImage.sprite = Resources.Load<Sprite>(ICON_ERASER_SPRITE_PATH);
            iconClearLogsImage.color = Color.white;
            iconClearLogsImage.type = Image.Type.Sliced;
            iconClearLogsImage.fillCenter = true;
            yield return 0;
        }

        /// <summary>
        /// Setup the on/off toggle.
        /// </summary>
        /// <param name="parent_">The parent, in UIDebug case</param>
        /// <returns>IEnumerator</returns>
        private IEnumerator SetupOnOffToggle(RectTransform parent_)
        {
            GameObject toggleOnOffGO = new GameObject("Toggle - OnOff", typeof(RectTransform), typeof(Image), typeof(Toggle));
            RectTransform toggleOnOffRT = toggleOnOffGO.GetComponent<RectTransform>();
            toggleOnOffRT.SetParent(parent_, false);
            toggleOnOffRT.anchorMin = Vector2.one;
            toggleOnOffRT.anchorMax = Vector2.one;
            toggleOnOffRT.anchoredPosition = Vector2.zero;
            toggleOnOffRT.pivot = Vector2.one;
            toggleOnOffRT.sizeDelta = Vector2.one * TOGGLE_AND_BUTTON_SIZE;
            Image toggleOnOffImage = toggleOnOffGO.GetComponent<Image>();
            toggleOnOffImage.sprite = Resources.Load<Sprite>(BLANK_SPRITE_PATH);
            toggleOnOffImage.color = TOGGLE_OFF_COLOR;
            toggleOnOffImage.type = Image.Type.Sliced;
            toggleOnOffImage.fillCenter = true;
            _toggleBackgroundImage = toggleOnOffImage;
            Toggle toggleOnOff = toggleOnOffGO.GetComponent<Toggle>();
            toggleOnOff.interactable = true;
            toggleOnOff.transition = Selectable.Transition.None;
            // Set before the listener is added, so no callback runs; the off colour comes only
            // from the image colour set above.
            toggleOnOff.isOn = DEFAULT_DEBUG_ON_OFF_MODE;
            toggleOnOff.onValueChanged.AddListener(OnToggleOnOffChanged);
            _toggleOnOff = toggleOnOff;

            yield return StartCoroutine("SetupToggleIcon", toggleOnOffRT);
        }

        /// <summary>
        /// Setup the on/off toggle's icon.
        /// </summary>
        /// <param name="parent_">The parent, in this case we need the on/off toggle</param>
        /// <returns>IEnumerator</returns>
        private IEnumerator SetupToggleIcon(RectTransform parent_)
        {
            GameObject toggleIconGO = new GameObject(ICON_SPRITE_PATH , typeof(RectTransform), typeof(Image));
            RectTransform toggleIconRT = toggleIconGO.GetComponent<RectTransform>();
            toggleIconRT.SetParent(parent_, false);
            toggleIconRT.anchorMin = Vector2.zero;
            toggleIconRT.anchorMax = Vector2.one;
            toggleIconRT.anchoredPosition = Vector2.zero;
            toggleIconRT.pivot = new Vector2(0.5f, 0.5f);
            toggleIconRT.sizeDelta = Vector2.zero;
            Image toggleIconImage = toggleIconGO.GetComponent<Image>();
            toggleIconImage.sprite = Resources.Load<Sprite>(ICON_SPRITE_PATH);
            toggleIconImage.color = Color.white;
            // Simple with preserved aspect keeps the icon unstretched within the 50-unit toggle.
            toggleIconImage.type = Image.Type.Simple;
            toggleIconImage.preserveAspect = true;
            yield return 0;
        }

        #endregion // SETUP DEBUG VIEWER

    }
}
