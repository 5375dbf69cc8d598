/*
 * Static helpers for looking up a sprite in a resource sheet and converting Unix-second timestamps
 * both ways. They also build a relative "time ago" label on those conversions and read a
 * face-expression number from a file name.
 */
using System;
using UnityEngine;

namespace Common {
	public static class CommonScript {
		private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static Sprite GetSprite(string fileName, string spriteName) {
			Sprite[] itemSprites = Resources.LoadAll<Sprite>(fileName);
			// Returns the first sprite at the resource path whose name matches exactly, or null
			// when none does.
			return Array.Find(itemSprites, (sprite) => sprite.name.Equals(spriteName));
		}
		/// <summary>
		/// 現在時刻をUnixタイムスタンプ型で取得
		/// </summary>
		public static long Now() {
			return FromDateTime(DateTime.UtcNow);
		}

		/// <summary>
		/// UnixエポックからのUnix時間をJST日時に変換
		/// </summary>
		public static DateTime FromUnixTime(long unixTime) {
			// The result is in the device's local time zone via ToLocalTime.
			return UNIX_EPOCH.AddSeconds(unixTime).ToLocalTime();
		}
		/// <summary>
		/// 現在を基準として時刻に変換
		/// </summary>
		public static String LastLoginTime(long updateTime) {
			String strLastLoginTime;

			// Each unit is truncated, e.g. 90 minutes gives "1時間前" and 47 hours gives "1日前"; a
			// future time gives a negative span and falls to "1分以内".
			TimeSpan span = DateTime.Now.Subtract(CommonScript.FromUnixTime(updateTime));
			if (span.TotalDays >= 1) {
				strLastLoginTime = (int)span.TotalDays + "日前";
			} else if (span.TotalHours >= 1) {
				strLastLoginTime = (int)span.TotalHours + "時間前";
			} else if (span.TotalMinutes >= 1) {
				strLastLoginTime = (int)span.TotalMinutes + "分前";
			} else {
				strLastLoginTime = "1分以内";
			}
			return strLastLoginTime;
		}

		/// <summary>
		/// 各パーツのファイル名から表情動作の番号を取得するメソッド(暫定処理)
		/// </summary>
		public static Int32 GetFaceId(String buffer) {
			//戻り返す数値を用意
			Int32 faceId = -1;
			// ファイル名内に「無」という文字があったら表情番号1
			if (buffer.IndexOf("無") != -1) {
				faceId = 1;
			}
			// ファイル名内に「喜」という文字があったら表情番号2
			else if (buffer.IndexOf("喜") != -1) {
				faceId = 2;
			}
			// ファイル名内に「怒」という文字があったら表情番号3
			else if (buffer.IndexOf("怒") != -1) {
				faceId = 3;
			}
			// ファイル名内に「照」という文字があったら表情番号4
			else if (buffer.IndexOf("照") != -1) {
				faceId = 4;
			}
			// ファイル名内に「悲」という文字があったら表情番号5
			else if (buffer.IndexOf("悲") != -1) {
				faceId = 5;
			}
			// The first listed character found wins; a name with none of them returns -1.
			return faceId;
		}

		/// <summary>
		/// DateTime 型の値を Unix 時刻 (1970-01-01 0:0:0 UTC を 0秒 とした単位) に変換します。
		/// </summary>
		/// <param name="dateTime">変換する値</param>
		/// <returns>Unixタイムスタンプ形式（サーバー記録形式）</returns>
		public static long FromDateTime(DateTime dateTime) {
			// ToUniversalTime treats an Unspecified DateTime as local time, and the cast drops
			// fractional seconds.
			var span = (dateTime.ToUniversalTime() - UNIX_EPOCH).TotalSeconds;
			return (long)span;
		}
	}
}
