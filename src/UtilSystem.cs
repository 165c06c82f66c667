/*
 * Stateless helpers for zero-padded and grouped number text, parsing delimited id lists, small
 * dictionary and array conveniences, culture setup and camel-to-snake conversion. They also guess
 * the text encoding of raw bytes, convert to enums by logging and falling back instead of
 * throwing, and check strings for surrogate characters and tag-like text. Only the
 * comparison-aware ToEnum calls another helper, passing ordinal comparisons to the plain string
 * version.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using UnityEngine;

public static class UtilSystem {

    /// <summary>
    /// Matches a whole string made only of characters outside the UTF-16 surrogate range, so any
    /// surrogate pair, such as most emoji, makes it fail; an empty string passes.
    /// </summary>
    private const string containPattern = "^[\\u0000-\\uD7FF\\uE000-\\uFFFF]*$";
	/// <summary>
	/// Looks for '&lt;', any number of '/', one character from the bracketed set, then anything up
	/// to the next '&gt;', so tags like &lt;b&gt; or &lt;/color&gt; are caught.
	/// </summary>
	private const string ignorePattern = "(</*[b|i|size|color].*?>)";

	//LeadingZeroを付けていく処理
	public static string GetLeadingAndSeparatFormatValue(int value, int length , int separateLenth = 3 , string delimiter = "," , string fillString = "0" , bool addDelimterCount = false) {

		// Builds the text right to left, one character per step from the end of the number, and
		// pads with fillString once the digits run out. A delimiter goes after every separateLenth
		// characters, except at the far left. For example, value 1234567 with length 9 gives
		// 001,234,567. Digits beyond length are dropped, so 12345 with length 3 gives 345.
		string textValue = value.ToString();
		string formatString = string.Empty;
		int addLengthCount = 0;
		for (int i = 0; i < length; i++) {
			string addResultText = fillString;

			//数以上に0を付けない処理

			if (i < textValue.Length) {
				addResultText = textValue.Substring(textValue.Length - (i + 1), 1);
			}
			formatString = addResultText + formatString;
			addLengthCount++;

			//今何番目に追加してるのかをチェックして、コンマが必要かどうかを探す

			if (addLengthCount >= separateLenth) {
				//コンマを追加したら、追加文字数を減らしていかないと合わないので、引く

				if (addDelimterCount) {
					// With addDelimterCount, delimiters count toward length, so 1234 with length 5
					// gives 1,234 (five characters) instead of 01,234.
					length--;
				}

				//最後尾だったら呼ばないチェック
				if (i < length - 1) {
					formatString = delimiter + formatString;
					addLengthCount = 0;
				}
			}
		}
		return formatString;
	}


	//idsが、「1,3,5,7,9」などのカンマ区切りの文字列だったらそれぞれの数値に分けてリストに追加する
	public static void CreateListFromString(ref List<int> list, string ids, char splitChar = ',') {
		if(list == null) {
			list = new List<int>();
		}

		// Null or empty ids returns here, before Clear, leaving an existing list's contents
		// untouched.
		if(ids == null || ids == string.Empty) {
			return;
		}

		list.Clear();

		string[] idsList = ids.Split(splitChar);

		for (int i = 0; i < idsList.Length; i++) {

			// int.Parse throws on any piece that isn't a number, including an empty piece from
			// '1,,2'. Duplicates keep only their first position, so '3,1,3' gives [3, 1].
			int tempId = int.Parse(idsList[i]);
			if (list.Contains(tempId)) continue;
			list.Add (tempId);
		}
	}

	/// <summary>
	/// This is an extension method; the result holds t1's items followed by t2's.
	/// </summary>
	public static T[] ArrayMarge<T>(this T[] t1, T[] t2) {
		List<T> t = new List<T>();
		t.AddRange(t1);
		t.AddRange(t2);
		return t.ToArray();
	}

	public static IDictionary<T1, T2> DictionaryReverse<T1, T2>(IDictionary<T2, T1> val) {
		IDictionary<T1, T2> val2 = new Dictionary<T1, T2>();
		foreach (var pair in val) {
			// Values become keys, so two entries that share a value make Add throw
			// ArgumentException.
			val2.Add(pair.Value, pair.Key);
		}
		return val2;
	}

	public static void DictionaryAdd<T1, T2>(IDictionary<T1, T2> dic, T1 key, T2 val, bool isOverwrite = false) {

		if (dic == null) {
			return;
		}

		if (!dic.ContainsKey (key)) {
			dic.Add (key, val);
		} else if(isOverwrite) {
            dic[key] = val;
        }
	}

	public static void DictionaryRemove<T1, T2>(IDictionary<T1, T2> dic, T1 key) {

		if (dic == null) {
			return;
		}

		if (dic.ContainsKey (key))
			dic.Remove (key);
	}

	public static List<T> CastCollectionToList<T>(this ICollection<T> colec) {
		List<T> list = new List<T>();
		foreach(T val in colec) {
			list.Add(val);
		}
		return list;
	}

	/// <summary>
	/// Returns nullVal, which is default(T2) unless given, both for a null dictionary and for a
	/// missing key, so callers can't tell the two cases apart.
	/// </summary>
	public static T2 DictionaryGetValue<T1, T2>(IDictionary<T1, T2> dic, T1 key, T2 nullVal = default (T2)) {

		if (dic == null) {
			return nullVal;
		}

		if (dic.ContainsKey (key)) {
			return dic [key];
		}

		return nullVal;
	}

    public static CultureInfo GetCultureInfo (string encode) {
        CultureInfo cultureInfo = new CultureInfo(encode, false);
        // Setting a calendar that the culture does not support throws, so this works only for
        // cultures that accept the Japanese calendar.
        cultureInfo.DateTimeFormat.Calendar = new JapaneseCalendar();
        return cultureInfo;
    }

    public static string CamelToSnake(string str) {
        // The first pass splits an acronym from the word after it, the second splits a lowercase
        // letter from a following capital. HTTPServerError becomes HTTP_ServerError, then
        // HTTP_Server_Error, then http_server_error.
        string ret = System.Text.RegularExpressions.Regex.Replace(str, "([A-Z]+)([A-Z][a-z])", "$1_$2");
        ret = System.Text.RegularExpressions.Regex.Replace(ret, "([a-z])([A-Z])", "$1_$2");
        return ret.ToLower();
    }

    //参照：UnityWebViewPlugin-iOS
    //byte配列から、その値及び出現パタンから文字コードを取得する。
	public static Encoding GetCode(byte[] bytes) {
		// Tests run in a fixed order, and the first conclusive one returns: binary or UTF-16, then
		// ASCII, then ISO-2022-JP escapes, then a vote between Shift_JIS, EUC-JP and UTF-8. An
		// empty array passes the first two loops and comes back as ASCII.
		int len = bytes.Length;
		byte b1, b2, b3, b4;

		// バイト配列内にNULL、制御文字などのバイナリを含むかチェック。
		bool isBinary = false;
		for (int i = 0; i < len; i++) {
			b1 = bytes[i];
			if (b1 <= 0x06 || b1 == 0x7F || b1 == 0xFF) {
				isBinary = true;

				// UTF-16のチェック
				if (b1 == 0x00 && i < len - 1 && bytes[i + 1] <= 0x7F) {
					return Encoding.Unicode;
				}
			}
		}
		//バイナリなら判定しない
		if (isBinary) {
			return null;
		}

		//ESCや0x80以上のコードがなければ、Ascii
		bool isAscii = true;
		for (int i = 0; i < len; i++) {
			b1 = bytes[i];
			if (b1 == 0x1B || 0x80 <= b1) {
				isAscii = false;
				break;
			}
		}
		if (isAscii) {
			return Encoding.ASCII;
		}

		// ISO-2022-JPチェック : → [CodeName : Japanese (JIS)] 
		for (int i = 0; i < len - 2; i++) {
		    b1 = bytes[i];
		    b2 = bytes[i + 1];
		    b3 = bytes[i + 2];

            if (b1 == 0x1B && (b2 == 0x24 && b3 == 0x40)) {
		        return Encoding.GetEncoding(50220);
		    }
            if (b1 == 0x1B && (b2 == 0x24 && b3 == 0x42)) {
		        return Encoding.GetEncoding(50220);
		    }
            if (b1 == 0x1B && b2 == 0x28 && (b3 == 0x42 || b3 == 0x4A)) {
		        return Encoding.GetEncoding(50220);
		    }
            if (b1 == 0x1B && b2 == 0x28 && b3 == 0x49) {
		        return Encoding.GetEncoding(50220);
		    }
            if (i < len - 3) {
                b4 = bytes[i + 3];
                if (b1 == 0x1B && b2 == 0x24 && b3 == 0x28 && b4 == 0x44) {
		            return Encoding.GetEncoding(50220);
		        }
            	if (i < len - 5 && b1 == 0x1B && b2 == 0x26 && b3 == 0x40 && b4 == 0x1B && bytes[i + 4] == 0x24 && bytes[i + 5] == 0x42) {
		        	return Encoding.GetEncoding (50220);
				}
			}
		}



		//---------------
		// 残りは、漢字コードとUnicode。要は日本語(か中国語か韓国語)が対象。
		//---------------
		// 入力チェックルーチン
		//---------------

		// 文字数カウンタ
		int sjis = 0;
		int eucjp = 0;
		int utf8 = 0;

		// Shift_JISチェック
		// → [CodePage : 932 / Shift_JIS]
		for (int i = 0; i < len - 1; i++) {
			b1 = bytes[i];
			b2 = bytes[i + 1];

			// SJIS漢字コードかどうか。

			if ( (0x81 <= b1 && b1 <= 0x9f) || (0xE0 <= b1 && b1 <= 0xFC)) {
				if ( (0x40 <= b2 && b2 <= 0x7e) || (0x80 <= b2 && b2 <= 0xfc)) {
					sjis += 2;
					i++;
				}
			}
		}

		// EUC-JPチェック
		// → [CodePage : 51932 / eucJP-win]
		for (int i = 0; i < len - 1; i++) {
			b1 = bytes[i];
			b2 = bytes[i + 1];

			if (( 0xA1 <= b1 && b1 <= 0xFE && 0xA1 <= b2 && b2 <= 0xFE) || b1 == 0x8E && 0xA1 <= b2 && b2 <= 0xDF) {
				// EUC-JP漢字コードかどうか、
				// ここではG1・G2のみを対象とする。
				eucjp += 2;
				i++;
			} else if (i < len - 2) {
				b3 = bytes[i + 2];
				if (b1 == 0x8F && 0xA1 <= b2 && b2 <= 0xFE && 0xA1 <= b3 && b3 <= 0xFE) {
					// G3の補助漢字
					eucjp += 3;
					i += 2;
				}
			}
		}

		// UTF-8チェック
		for (int i = 0; i < len - 1; i++) {
			b1 = bytes[i];
			b2 = bytes[i + 1];

			if (0xC0 <= b1 && b1 <= 0xDF && 0x80 <= b2 && b2 <= 0xBF) {
				utf8 += 2;
				i++;
			} else if (i < len - 2) {
				b3 = bytes[i + 2];

				if (0xE0 <= b1 && b1 <= 0xEF && 0x80 <= b2 && b2 <= 0xBF && 0x80 <= b3 && b3 <= 0xBF) {
					utf8 += 3;
					i += 2;
				}
			}
		}
		//---------------
		// 3パターンの漢字コード、どーする?
		//---------------
		if (eucjp > sjis && eucjp > utf8) {
			return Encoding.GetEncoding (51932);
		} else if (sjis > eucjp && sjis > utf8) {
			return Encoding.GetEncoding (932);
		} else if (utf8 > eucjp && utf8 > sjis) {
			return Encoding.UTF8;
        }
        return null;
	}

	/// <summary>
	/// Logs and falls back to the value at index 0 of Enum.GetValues, which is sorted by underlying
	/// value, instead of throwing.
	/// </summary>
	public static T ToEnum<T>(int value) where T : struct {
		Type t = typeof(T);
		if(t.IsEnum == false) {
			AppDebug.LogError(string.Format("({0})はenum型ではありません。", t.Name), "Develop");
			return (T)Enum.GetValues(t).GetValue(0);
		}
		if(Enum.IsDefined(t, value) == false) {
			AppDebug.Log(string.Format("({0})に({1})の定義がありませんでした。", t.Name, value), "Develop");
			return (T)Enum.GetValues(t).GetValue(0);
		}
		return (T)Enum.ToObject(typeof(T), value);
	}

	public static T ToEnum<T>(string value) where T : struct {
		Type t = typeof(T);
		if(t.IsEnum == false) {
			AppDebug.LogError(string.Format("({0})はenum型ではありません。", t.Name), "Develop");
			return (T)Enum.GetValues(t).GetValue(0);
		}
		if(string.IsNullOrEmpty(value)) {
			AppDebug.Log("空文字が渡されました。", "Develop");
			return (T)Enum.GetValues(t).GetValue(0);
		}
		// Enum.IsDefined with a string checks names exactly and case-sensitively, so a numeric
		// string such as "1" or a differently cased name falls back to the first value.
		if(Enum.IsDefined(t, value) == false) {
			AppDebug.Log(string.Format("({0})に({1})の定義がありませんでした。", t.Name, value), "Develop");
			return (T)Enum.GetValues(t).GetValue(0);
		}
		return (T)Enum.Parse(t, value);
	}

	public static T ToEnum<T>(string value, StringComparison stringComparison) where T : struct {
		if(stringComparison == StringComparison.Ordinal) {
			return ToEnum<T>(value);
		}

		Type t = typeof(T);
		if(t.IsEnum == false) {
			AppDebug.LogError(string.Format("({0})はenum型ではありません。", t.Name), "Develop");
			return (T)Enum.GetValues(t).GetValue(0);
		}
		if(string.IsNullOrEmpty(value)) {
			AppDebug.Log("空文字が渡されました。", "Develop");
			return (T)Enum.GetValues(t).GetValue(0);
		}
		if(Enum.IsDefined(t, value)) {
			return (T)Enum.Parse(t, value);
		}

		 // This is reached only after an exact-name miss. Each value's name is compared using the
		 // given comparison, so with OrdinalIgnoreCase "red" finds a member named Red; the first
		 // match wins.
		 var array = Enum.GetValues(t);
		for(var i = 0; i < array.Length; i++) {
			var target = array.GetValue(i);
			if(string.Equals(target.ToString(), value.ToString(), stringComparison)) {
				return (T)target;
			}
		}

		AppDebug.Log(string.Format("({0})に({1})の定義がありませんでした。", t.Name, value), "Develop");
		return (T)Enum.GetValues(t).GetValue(0);
	}

    /// <summary>
    /// 変換可能な文字コードかどうかを判定する	
    /// </summary>
    /// <param name="str">判定対象文字列</param>
    /// <returns>true:文字コード変換OK、false:文字コード変換NG</returns>
    public static bool IsMatchCharacter(string str)
    {
		// True requires no surrogate characters and no tag-like text; a null str makes
		// Regex.IsMatch throw.
		bool isMatch = Regex.IsMatch(str, containPattern);
		bool isMatchIgnorePattern = Regex.IsMatch(str, ignorePattern);
        return (isMatch && !isMatchIgnorePattern);
    }

}
