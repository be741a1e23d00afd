using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Evdanix
{
	public static class Util
	{
		// min ~ max (max 포함)
		public static int RandomMinMax(int min_, int max_)
		{
			return UnityEngine.Random.Range(min_, max_ + 1);
		}

		public static float RandomMinMax(float min_, float max_)
		{
			return UnityEngine.Random.Range(min_, max_);
		}

		// 0 ~ 100
		public static float GetPercent()
		{
			return UnityEngine.Random.Range(0.0f, 100.0f);
		}

		// Catmull-Rom: t 0 -> p1, t 1 -> p2 (p0, p3 는 조절점)
		public static Vector3 GetSplineCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			float t2 = t * t;
			float t3 = t2 * t;

			return 0.5f * ((2.0f * p1)
				+ (p2 - p0) * t
				+ (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * t2
				+ (3.0f * p1 - p0 - 3.0f * p2 + p3) * t3);
		}

		// 두 방향 사이의 각도 (0 ~ 180도, 부호 없음)
		public static float ContAngle(Vector3 from_, Vector3 to_)
		{
			double fromLength = Math.Sqrt(from_.x * from_.x + from_.y * from_.y + from_.z * from_.z);
			double toLength = Math.Sqrt(to_.x * to_.x + to_.y * to_.y + to_.z * to_.z);
			if(fromLength == 0.0 || toLength == 0.0)
			{
				return 0.0f;
			}

			double cos = (from_.x * to_.x + from_.y * to_.y + from_.z * to_.z) / (fromLength * toLength);
			return (float)(Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos))) * 180.0 / Math.PI);
		}

		// 자릿수 (0 은 1자리)
		public static int GetCipher(int number_)
		{
			int cipher = 1;
			for(int n = Math.Abs(number_) / 10; n > 0; n /= 10)
			{
				++cipher;
			}
			return cipher;
		}

		// 오른쪽에서 cipher_ 번째 자리의 숫자 (1 = 일의 자리)
		public static int GetCipherNum(int number_, int cipher_)
		{
			int n = Math.Abs(number_);
			for(int i = 1; i < cipher_; ++i)
			{
				n /= 10;
			}
			return n % 10;
		}

		public static void Shuffle<T>(List<T> list_)
		{
			for(int i = list_.Count - 1; i > 0; --i)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T temp = list_[i];
				list_[i] = list_[j];
				list_[j] = temp;
			}
		}

		// 스테이지 파일 한 줄: Base64 로 된 AES-128-CBC (PKCS7) 암호문, 키와 IV 는 key_ 의 UTF-8 앞 16바이트
		public static string Decrypt(string text_, string key_)
		{
			byte[] keyBytes = new byte[16];
			byte[] keySource = Encoding.UTF8.GetBytes(key_);
			Array.Copy(keySource, keyBytes, Math.Min(keySource.Length, keyBytes.Length));

			using(Aes aes = Aes.Create())
			{
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				aes.Key = keyBytes;
				aes.IV = keyBytes;

				byte[] cipherBytes = Convert.FromBase64String(text_);
				using(ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					byte[] plainBytes = decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
					return Encoding.UTF8.GetString(plainBytes);
				}
			}
		}
	}
}
