/*
 * Shows chat messages in an NGUI table inside a scroll view and keeps at most ListMaxCount live
 * entries. NewProcessMessage creates and lays out one message. The extension methods use it for
 * protocol notifications and move each new line to the top. RepositionScrollView stacks the
 * entries down from a fixed top y. Changing ViewType clears the list and lays it out again with
 * the last stored queue.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Protocol;

[RequireComponent(typeof(UIScrollView))]
public class ChatListControl : MonoBehaviour
{
		public ChatMessage ChatMessagePrefab;
		public UITable Table;
		public int ListMaxCount = 3;

		UIScrollView _scrollView;

		readonly ReactiveCollection<ChatMessage> _list = new ReactiveCollection<ChatMessage>();

		int _lastWidth;

		int _lastHeight;

		ChatType _viewType;

		/// <summary>
		/// Only RefreshView sets this, and the ViewType setter passes it back to RefreshView.
		/// </summary>
		private Queue<ChatReceiveMessage> _chatMessages;

		public IReactiveCollection<ChatMessage> ChatMessages { get { return _list; } }

		public ChatType ViewType
		{
				get { return _viewType; }
				set
				{
						if (_viewType != value)
						{
								_viewType = value;
								RefreshView(_chatMessages);
						}
				}
		}

		void Awake()
		{
				// Both inspector references are required; a missing one throws in Awake.
				if (Table == null)
				{
						throw new ArgumentNullException("Table");
				}

				if (ChatMessagePrefab == null)
				{
						throw new ArgumentException("ChatMessage");
				}

				_scrollView = GetComponent<UIScrollView>();
		}

		public ChatMessage NewProcessMessage(string text)
		{
				var chatMessageObj = NGUITools.AddChild(Table.gameObject, ChatMessagePrefab.gameObject);
				var chatObj = chatMessageObj.GetComponent<ChatMessage>();
				// The entry is added before layout, so a full list destroys its oldest message
				// first.
				SetChatAddList(_list, chatObj, ListMaxCount);
				var size = chatObj.ProcessMessage(text);
				chatObj.SetWidgetSize();
				Table.Reposition();
				_scrollView.ResetPosition();
				return chatObj;
		}

		public void ProcessMessage(ChatReceiveMessage receive)
		{
				// Stores the local time, for example "14:05:09"; this method does not add the
				// message to the list.
				receive.SendTime = DateTime.Now.ToString("HH:mm:ss");
				RepositionScrollView();
		}

		public void ClearMessage()
		{
				_list.Clear();
				NGUITools.DestroyChildren(Table.transform);
		}

		public void RefreshView(Queue<ChatReceiveMessage> chatMessages)
		{
				// Destroys every child of Table as well as clearing the tracked list.
				ClearMessage();
				_chatMessages = chatMessages;
				RepositionScrollView();
		}

		private static void SetChatAddList(IList<ChatMessage> list,ChatMessage chatObj, int maxCount)
		{
				if (list.Count < maxCount)
				{
						list.Add(chatObj);
				}
				else
				{
						// With the default cap of 3, a fourth message destroys the first, so the
						// list holds the last three.
						Destroy(list[0].gameObject);
						list.Remove(list[0]);
						list.Add(chatObj);
				}
		}

		void RepositionScrollView()
		{
				var height = 0;
				// List-type views keep their own layout, so no entry is moved.
				if (_viewType == ChatType.FriendList || _viewType == ChatType.GuildList ||
				    _viewType == ChatType.PartyList)
				{
						return;
				}
				foreach (var chatMessage in _list)
				{
						chatMessage.transform.parent = _scrollView.transform;
						chatMessage.transform.localScale = Vector3.one;
						// Entries stack downward from y 312. A System message whose ChatBg is 40
						// high puts the next one at 262; a normal message whose NameLabel is 24
						// high puts it at 288.
						chatMessage.transform.localPosition = new Vector3(0, 312 - height, 0);

						if (chatMessage._chatType == ChatType.System)
						{
								height += chatMessage.ChatBg.height + 10;
						}
						else
						{
								height += chatMessage.NameLabel.height;
						}
				}

				_scrollView.ResetPosition();
				// Scrolls to the end of the vertical range after the reset.
				_scrollView.SetDragAmount(0, 1, false);
		}
}

public static class ChatListControlExtensions
{
		public static void ProcessMessage(this ChatListControl self, Protocol.ChatMessage.Nfy_ nfy)
		{
				var chatObj = self.NewProcessMessage(nfy.GetNameAndContents());
				if (chatObj.ChatTypeLabel != null)
				{
						chatObj.ChatTypeLabel.text = ChatHelper.GetChatTypeStr(nfy._kChatContents._eChatType);
				}
				// Moves the new entry to the front of the table's child order before the table
				// repositions.
				chatObj.transform.SetAsFirstSibling();
				self.Table.Reposition();
		}

		/// <summary>
		/// Puts the chat type into the message text itself instead of into ChatTypeLabel.
		/// </summary>
		public static void ProcessMessageHUD(this ChatListControl self, Protocol.ChatMessage.Nfy_ nfy)
		{
				var chatObj = self.NewProcessMessage(nfy.GetChatTypeAndNameAndContents());
				chatObj.transform.SetAsFirstSibling();
				self.Table.Reposition();
		}
}
