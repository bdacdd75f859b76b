/*
 * Parses chat markup and picks channel colors. SplitMessage cuts text around slash-delimited
 * tokens, and GetPartials turns one 【X:…】 tag into a partial type with its values. The color
 * lookups share one palette for both the client ChatType and the protocol CHAT_TYPE, and
 * GetChatTypeStr wraps the color into NGUI markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UniRx;
using UnityEngine;
using Protocol;

/// <summary>
/// Plain data for one received chat line; ChatListControl.ProcessMessage fills in SendTime.
/// </summary>
public class ChatReceiveMessage
{
		public ChatType ChatType;
		public string Name;
		public long SenderId;
		public string TargetName;
		public bool SenderIsMine;
		public bool HideInHud;
		public string SendTime;
}

public static class ChatHelper
{
		static readonly Regex Regex = new Regex(@"(【[IEA]{1}:[ 0-9-\w()]+】)", RegexOptions.IgnoreCase);
		/// <summary>
		/// The groups capture the type letter, an optional number and a name. Split keeps captured
		/// groups, so "【I:12-Sword】" gives "I", "12", "Sword" once the empty pieces are dropped.
		/// </summary>
		static readonly Regex Fn = new Regex(@"【([IEA]{1}):([0-9]+)?-?([ \w()]+)】", RegexOptions.IgnoreCase);
		static readonly Regex NewRegex = new Regex(@"(\/[\w\]['@:)*<>|-]+\/)", RegexOptions.IgnoreCase);

		public static IEnumerable<string> SplitMessage(string text)
		{
				return NewRegex.Split(text)
						.Where(x => !string.IsNullOrEmpty(x))
						.Aggregate(new List<string>(), (list, str) =>
						{
								// Tokens that follow each other are joined: "hi/a//b/yo" splits
								// into "hi", "/a/", "/b/", "yo" and comes back as "hi", "/a//b/",
								// "yo".
								if (list.Count > 0 && NewRegex.IsMatch(str) && NewRegex.IsMatch(list[list.Count - 1]))
								{
										list[list.Count - 1] += str;
								}
								else
								{
										list.Add(str);
								}

								return list;
						});
		}

		public static Tuple<ChatParagraph.PartialType, string, string> GetPartials(string text)
		{
				var data = Fn.Split(text).Where(x => !string.IsNullOrEmpty(x)).ToList();
				// Text without a tag comes back as a single piece and falls to the default case,
				// which returns the whole text as a label. Text that starts before a tag also
				// lands there.
				switch (data[0])
				{
				case "I":
						// For I, the name goes into the second slot and the number into the third;
						// E and A keep only the first value after the letter.
						return Tuple.Create(ChatParagraph.PartialType.Link, data[2], data[1]);
				case "E":
						return Tuple.Create(ChatParagraph.PartialType.Emoticon, data[1], string.Empty);
				case "A":
						return Tuple.Create(ChatParagraph.PartialType.EmoticonSprite, data[1], string.Empty);
				default:
						return Tuple.Create(ChatParagraph.PartialType.Label, text, string.Empty);
				}
		}

		public static Tuple<ChatParagraph.PartialType, string, string> GetNewPartials(string text)
		{
				// Parses the text and returns results the same way as GetPartials.
				var data = Fn.Split(text).Where(x => !string.IsNullOrEmpty(x)).ToList();
				switch (data[0])
				{
				case "I":
						return Tuple.Create(ChatParagraph.PartialType.Link, data[2], data[1]);
				case "E":
						return Tuple.Create(ChatParagraph.PartialType.Emoticon, data[1], string.Empty);
				case "A":
						return Tuple.Create(ChatParagraph.PartialType.EmoticonSprite, data[1], string.Empty);
				default:
						return Tuple.Create(ChatParagraph.PartialType.Label, text, string.Empty);
				}
		}
		
		private static readonly Color32[] chatColors = new[]
		{
				new Color32(0xAD, 0xFE, 0x56, 0xFF),
				new Color32(0xFF, 0xBF, 0x36, 0xFF),
				new Color32(0x37, 0xE3, 0xFC, 0xFF),
				new Color32(0xEE, 0x2C, 0x69, 0xFF),
				new Color32(0xD5, 0x59, 0xC5, 0xFF),
				new Color32(0xCE, 0xCE, 0xCE, 0xFF)
		};
		
		public static Color GetChatTypeColor(ChatType type)
		{
				// Both overloads index the same six-entry palette in the same channel order; GM
				// gets red and any other type gets white.
				switch (type)
				{
				case ChatType.World:
						return chatColors[0];
				case ChatType.Map:
						return chatColors[1];
				case ChatType.Guild:
						return chatColors[2];
				case ChatType.Party:
						return chatColors[3];
				case ChatType.Whisper:
						return chatColors[4];
				case ChatType.System:
						return chatColors[5];
				case ChatType.GM:
						return Color.red;
				default:
						return Color.white;
				}
		}
		
		public static Color32 GetChatTypeColor(Protocol.CHAT_TYPE type)
		{
				switch (type)
				{
				case Protocol.CHAT_TYPE.WORLD:
						return chatColors[0];
				case Protocol.CHAT_TYPE.MAP:
						return chatColors[1];
				case Protocol.CHAT_TYPE.GUILD:
						return chatColors[2];
				case Protocol.CHAT_TYPE.PARTY:
						return chatColors[3];
				case Protocol.CHAT_TYPE.WHISPER:
						return chatColors[4];
				case Protocol.CHAT_TYPE.SYSTEM:
						return chatColors[5];
				case Protocol.CHAT_TYPE.GM:
						return Color.red;
				default:
						return Color.white;
				}
		}
		
		public static string GetChatTypeStr(Protocol.CHAT_TYPE chatType)
		{
				var color = GetChatTypeColor(chatType).ToHex();
				// For WORLD this gives "[<hex>][WORLD][-]", where "[-]" ends the NGUI color.
				return new StringBuilder().AppendFormat("[{0}][{1}][-]", color, chatType.ToString()).ToString();
		}
}
