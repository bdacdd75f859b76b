/*
 * Lays out one chat message as a row of NGUI widgets under a UIStack. ProcessMessage splits the
 * text with ChatHelper.SplitMessage. Each piece that EmojiLabel's bitmap font matches as a symbol
 * goes down the emoticon-label path; every other piece becomes a plain label. A LineSize passed by
 * ref tracks the width left on the current line, the tallest height and the wrap count. A widget
 * wider than the space left is clipped to it, the line wraps, and the leftover text loops into
 * further widgets. Every widget is recorded as a Fragment so Reposition and DestroyClear can reach
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

[RequireComponent(typeof(UIStack))]
public class ChatParagraph : UIWidget {
	#region nested types

	/// <summary>
	/// Text holds what the widget actually displays after clipping; callers use its length to know
	/// how many characters were consumed.
	/// </summary>
	private class Fragment {
		public string Text;
		public UIWidget Control;
	}

	public enum PartialType {
		Label,
		Emoticon,
		EmoticonSprite,
		Link
	}

	/// <summary>
	/// The width is fixed at construction and must be positive. ProcessMessage passes MaxWidth,
	/// which is 0 while no UIStack is cached, and that throws.
	/// </summary>
	public struct LineSize {
		private readonly int _width;
		private int _height;

		public LineSize(int width) : this() {
			if (width <= 0) {
				throw new ArgumentOutOfRangeException("width");
			}

			this._width = width;
			this._height = 0;
			this.Remain = this._width;
			this.LineCount = 0;
			this.Reset();
		}

		public int Remain { get; set; }
		public int Height {
			get { return this._height; }
			// The height only ever grows: setting 20, then 28, then 24 leaves 28. Reset does not
			// lower it.
			set { this._height = Mathf.Max(this._height, value); }
		}

		/// <summary>
		/// Only Remain is restored here; callers increment LineCount themselves when they treat the
		/// reset as a wrap.
		/// </summary>
		public void Reset() {
			this.Remain = this._width;
		}

		public int LineCount { get; set; }
	}

	#endregion

	public ChatPrefabs Prefabs;
	public UILabel EmojiLabel;
	public UILabel LabelPrefab;

	private const string EmoticonPath = "UI/Chat/Emoticon/";

	private UIStack _stack;
	private readonly List<Fragment> _fragments = new List<Fragment>();
	private bool _isInit;

	#region properties

	public UIWidget.Pivot StackPivot {
		set { this._stack.Pivot = value; }
	}

	public bool IsLineSkip { get; set; }

	public int MaxWidth {
		get { return this._stack == null ? 0 : this._stack.MaxWidth; }
		set {
			if (this._stack != null) {
				this._stack.MaxWidth = value;
			}
		}
	}

	/// <summary>
	/// Setting false does nothing and does not remove an existing collider.
	/// </summary>
	public bool IsDragable {
		set {
			if (value) {
				NGUITools.AddWidgetCollider(this.gameObject);
			}
		}
	}

	#endregion

	protected override void Awake() {
		base.Awake();
		this.Init();
	}

	/// <summary>
	/// Guarded so repeated calls do not fetch the stack again.
	/// </summary>
	private void Init() {
		if (this._isInit) {
			return;
		}

		this.autoResizeBoxCollider = true;
		this._stack = this.gameObject.GetComponent<UIStack>();
		this._isInit = true;
	}

	/// <summary>
	/// Line cutting is disabled, so a button is never wrapped and its full width is taken from
	/// Remain even if that goes negative. The label gets a collider and the given click handler.
	/// </summary>
	public void PushButton(string text, ref LineSize lineSize, UIEventListener.VoidDelegate handler) {
		if (null == this._stack) {
			return;
		}

		var isLineFeed = false;

		var label = this.CreateLabel(text, this._stack.Widget.cachedGameObject, ref lineSize, ref isLineFeed, false);
		label.autoResizeBoxCollider = true;
		NGUITools.AddWidgetCollider(label.cachedGameObject);
		label.ResizeCollider();
		this._stack.AddChild(label);

		UIEventListener listner = UIEventListener.Get(label.cachedGameObject);
		if (listner != null) {
			listner.onClick = handler;
		}

		var fragment = new Fragment {
			Text = label.text,
			Control = label
		};

		this._fragments.Add(fragment);
	}

	/// <summary>
	/// Loops until every character has been placed, since each BuildLabel removes the part it
	/// displayed. In single-line mode, once a wrap has occurred, "..." is appended to the last
	/// fragment and the rest of the text is dropped.
	/// </summary>
	public void PushLabel(StringBuilder buildText, string colorStr, ref LineSize lineSize, bool isSingleLine = false) {
		if (null == this._stack) {
			return;
		}

		while (buildText.Length > 0) {
			if (lineSize.LineCount == 1 && isSingleLine) {
				var label = this._fragments[this._fragments.Count - 1].Control.GetComponent<UILabel>();
				label.overflowMethod = UILabel.Overflow.ResizeFreely;
				label.text = StrBuilder.AppendThis(label.text, "...");
				return;
			} else {
				this.BuildLabel(buildText, this._stack.Widget.cachedGameObject, colorStr, ref lineSize);
			}
		}
	}

	private void BuildLabel(StringBuilder text, GameObject parentGO, string colorStr, ref LineSize lineSize) {
		var isLineFeed = false;
		var label = this.CreateLabel(text.ToString(), parentGO, ref lineSize, ref isLineFeed);
		this._stack.AddChild(label);

		var fragment = new Fragment {
			Text = label.text,
			Control = label
		};

		// Removal uses fragment.Text, taken before the colour prefix is added. The "[colour]" tag
		// therefore never counts as consumed text.
		text.Remove(0, fragment.Text.Length);
		if (!String.IsNullOrEmpty(colorStr)) {
			var coloredText = new StringBuilder();
			coloredText.AppendFormat("[{0}]{1}", colorStr, label.text);
			label.text = coloredText.ToString();
		}

		this._fragments.Add(fragment);
	}

	/// <summary>
	/// The label is measured unclipped first, and its height feeds lineSize.Height. Example: Remain
	/// 100 and a measured width of 250 clamps the label to 100 and keeps only the processed text
	/// that fits. The line then wraps and the caller loops on the remaining characters. Otherwise
	/// the width is subtracted from Remain.
	/// </summary>
	private UILabel CreateLabel(string text, GameObject parentGO, ref LineSize lineSize, ref bool isLineFeed, bool enableLineCut = true) {
		var label = this.CreatePartialControl(parentGO);
		label.cachedGameObject.SetActive(true);
		label.pivot = Pivot.TopLeft;
		label.depth = this.depth + 1;

		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		label.text = text;

		lineSize.Height = Mathf.RoundToInt(label.printedSize.y);

		if (enableLineCut && label.width > lineSize.Remain) {
			label.width = lineSize.Remain;
			lineSize.Reset();
			isLineFeed = true;
			lineSize.LineCount++;
			label.overflowMethod = UILabel.Overflow.ClampContent;
			label.ProcessText(false, true);
			label.text = label.processedText;
		}
		else {
			lineSize.Remain -= label.width;
		}

		var printedSize = label.printedSize;
		// The final width is the printed width plus 2 pixels.
		label.SetDimensions(Mathf.RoundToInt(printedSize.x) + 2, Mathf.RoundToInt(printedSize.y));
		return label;
	}

	/// <summary>
	/// Throws when the instantiated label prefab has no component of type T.
	/// </summary>
	private T CreatePartialControl<T>(PartialType type, GameObject parentGO) where T : UIWidget {
		if (this.Prefabs.Label == null) {
			throw new ArgumentNullException("Prefab.Label");
		}

		var result = NGUITools.AddChild(parentGO, this.Prefabs.Label).GetComponent<T>();
		if (result == null) {
			throw new ArgumentOutOfRangeException("PartialType", type, null);
		}

		return result;
	}

	private UILabel CreatePartialControl(GameObject parentGO) {
		if (this.Prefabs.Label == null) {
			throw new ArgumentNullException("Prefab.Label");
		}

		var result = NGUITools.AddChild(parentGO, this.Prefabs.Label.gameObject).GetComponent<UILabel>();
		return result;
	}

	/// <summary>
	/// Same loop as PushLabel, but each piece is built through the emoticon label.
	/// </summary>
	private void PushEmoticon(StringBuilder buildText, ref LineSize lineSize, bool isSingleLine = false) {
		if (null == this._stack) {
			return;
		}

		while (buildText.Length > 0) {
			if (lineSize.LineCount == 1 && isSingleLine) {
				var label = this._fragments[this._fragments.Count - 1].Control.GetComponent<UILabel>();
				label.overflowMethod = UILabel.Overflow.ResizeFreely;
				label.text = StrBuilder.AppendThis(label.text, "...");
				return;
			} else {
				this.BuildEmoticon(buildText, this._stack.Widget.cachedGameObject, ref lineSize);
			}
		}
	}

	public void BuildEmoticon(StringBuilder buildText, GameObject parentGO, ref LineSize lineSize) {
		var isLineFeed = false;
		var label = this.CreateEmoticonLabel(buildText.ToString(), parentGO, ref lineSize, ref isLineFeed);
		this._stack.AddChild(label);

		var fragment = new Fragment {
			Text = label.text,
			Control = label
		};

		this._fragments.Add(fragment);

		buildText.Remove(0, fragment.Text.Length);
	}

	/// <summary>
	/// Uses the EmojiLabel prefab when one is assigned. Unlike CreateLabel, it compares and
	/// subtracts printedSize.x rather than the widget width, and adds no padding to the final size.
	/// </summary>
	private UILabel CreateEmoticonLabel(string text, GameObject parentGO, ref LineSize lineSize, ref bool isLineFeed, bool enableLineCut = true) {
		var label = (EmojiLabel == null)
			? this.CreatePartialControl(parentGO)
			: NGUITools.AddChild(parentGO, this.EmojiLabel.gameObject).GetComponent<UILabel>();

		label.cachedGameObject.SetActive(true);
		label.pivot = Pivot.TopLeft;
		label.depth = this.depth + 1;

		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		label.text = text;

		lineSize.Height = Mathf.RoundToInt(label.printedSize.y);

		if (enableLineCut) {
			if (label.printedSize.x > lineSize.Remain) {
				label.width = lineSize.Remain;
				lineSize.Reset();
				isLineFeed = true;
				lineSize.LineCount++;
				label.overflowMethod = UILabel.Overflow.ClampContent;
				label.ProcessText(false, true);
				label.text = label.processedText;
			} else {
				lineSize.Remain -= (int)(label.printedSize.x);
			}
		}
		else {
			lineSize.Remain -= (int)(label.printedSize.x);
		}

		var printedSize = label.printedSize;
		label.SetDimensions(Mathf.RoundToInt(printedSize.x), Mathf.RoundToInt(printedSize.y));
		return label;
	}

	/// <summary>
	/// The sprite's width is taken from Remain after creation. If it did not fit,
	/// CreateEmoticonSprite has already reset the line, so the width comes off the fresh line.
	/// </summary>
	public void PushEmoticonSprite(string text, ref LineSize lineSize) {
		var sprite = this.CreateEmoticonSprite(text, this._stack.Widget.cachedGameObject, ref lineSize);
		this._stack.AddChild(sprite);

		var fragment = new Fragment {
			Text = text,
			Control = sprite
		};

		lineSize.Remain -= fragment.Control.width;

		this._fragments.Add(fragment);
	}

	private UIWidget CreateEmoticonSprite(string spriteName, GameObject parentGO, ref LineSize lineSize) {
		// The sprite prefab is loaded by name from the emoticon folder under Resources.
		var prefab = Resources.Load<GameObject>(EmoticonPath + spriteName);
		var go = NGUITools.AddChild(parentGO, prefab);

		var sprite = go.GetComponent<UI2DSprite>();
		sprite.autoResizeBoxCollider = true;
		sprite.cachedGameObject.SetActive(true);
		sprite.pivot = Pivot.TopLeft;
		sprite.depth = this.depth + 1;

		lineSize.Height = sprite.height;
		// This wrap resets Remain without incrementing LineCount, so single-line truncation does
		// not notice it.
		if (sprite.width > lineSize.Remain) {
			lineSize.Reset();
		}

		return sprite;
	}

	/// <summary>
	/// Each fragment is reset to the origin and matched to this paragraph's rotation, so the stack
	/// lays them out from a known state.
	/// </summary>
	public void Reposition() {
		if (null == this._stack) {
			return;
		}

		foreach (Fragment fragment in this._fragments) {
			fragment.Control.transform.localPosition = Vector3.zero;
			fragment.Control.transform.rotation = this.transform.rotation;
		}

		this._stack.Reposition();
	}

	private void OnDestroy() {
		this._fragments.Clear();
	}

	/// <summary>
	/// Removes children through the stack; DestroyClear instead removes and destroys each
	/// fragment's widget individually.
	/// </summary>
	private void Clear() {
		this._stack.RemoveAll();
		this._fragments.Clear();
	}

	public void DestroyClear() {
		foreach (var fragment in this._fragments) {
			this._stack.RemoveChild(fragment.Control, true);
			Destroy(fragment.Control);
		}

		this._fragments.Clear();
	}

	/// <summary>
	/// Clears previous content, then takes the prefabs from chatMessage before building anything.
	/// It returns the final LineSize so the caller can size the row. In single-line mode it stops
	/// at the first piece processed after a wrap.
	/// </summary>
	public LineSize ProcessMessage(string text, ChatMessage chatMessage, bool isSingleLine = false) {
		this.Clear();

		this.Prefabs = chatMessage.Prefabs;
		this.EmojiLabel = chatMessage.EmojiLabel;

		var indexList = ChatHelper.SplitMessage(text).ToList();
		var lineSize = new LineSize(this.MaxWidth);

		var remainList = new int[indexList.Count];

		foreach (var t in indexList.Select((t, idx) => new {Text = t, Index = idx})) {
			if (isSingleLine && lineSize.LineCount > 0) {
				break;
			}

			var font = EmojiLabel.bitmapFont;
			if (font != null && font.MatchSymbol(t.Text, 0, t.Text.Length) != null) {
				this.PushEmoticon(new StringBuilder(t.Text), ref lineSize, isSingleLine);
				remainList[t.Index] = lineSize.Remain;
			}
			else {
				var buildText = new StringBuilder(t.Text);
				this.PushLabel(buildText, string.Empty, ref lineSize, isSingleLine);
				remainList[t.Index] = lineSize.Remain;
			}
		}

		return lineSize;
	}
}
