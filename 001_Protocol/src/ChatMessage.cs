/*
 * A single chat-line widget whose size follows its children. ChatParagraph lays the text out into
 * the referenced labels and sprites, and SetWidgetSize then sizes the root UIWidget to the bounds
 * of everything under it.
 */
using System;
using UnityEngine;

public class ChatMessage : MonoBehaviour
{
		public ChatPrefabs Prefabs;
		public UILabel EmojiLabel;
		public UILabel LevelLabel;
		public UILabel NameLabel;
		public UILabel VipLabel;
		public UILabel TimeLabel;
		public UISprite ChatBg;
		public UISprite NameBg;
		public UIButton userBtn;
		public ChatType _chatType;
		public ChatParagraph ChatParagraph;
		public UILabel ChatTypeLabel;
		private UIWidget _widget;

		void Awake()
		{
				_widget = GetComponent<UIWidget>();
				if (_widget == null)
				{
						throw new ArgumentNullException();
				}
		}

		void OnEnable()
		{
				// A width or height of 2 or less is treated as unset and is computed again from
				// the children.
				if (_widget.width.IsLessOrEqual(2) || _widget.height.IsLessOrEqual(2))
				{
						SetWidgetSize();
				}
		}
	
		public void SetWidgetSize()
		{
				// Bounds are taken relative to this transform and rounded, so 180.6 by 23.4
				// becomes 181 by 23.
				var bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
				_widget.width = Mathf.RoundToInt(bounds.size.x);
				_widget.height = Mathf.RoundToInt(bounds.size.y);
		}

		public ChatParagraph.LineSize ProcessMessage(string text, bool isSingleLine = false)
		{
				return ChatParagraph.ProcessMessage(text, this, isSingleLine);
		}
}
