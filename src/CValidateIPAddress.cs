/*
 * Finds an IPv6 or IPv4 address at the start of a string and returns whether one was found, along
 * with the matched prefix. For IPv6, FindIPv6InString gets the index of the address's last
 * character from FindValidIPv6End, which walks the colon-separated hex groups using the private
 * hex helpers. It then extends the match over a '/' or '%' number from 1 to 128 and rejects more
 * than one "::". FindIPv4InString scans digits and dots in a single pass. With bInclusive set,
 * both methods fail if anything follows the address.
 */
namespace Proxy.Mono.Transport.EvvorioNetClient
{
	using System;

	internal class CValidateIPAddress
	{
		/// <summary>
		/// 功能:FindIPv6InString 对 C#中的 IP 地址进行操作
		/// </summary>
		public static(bool, string) FindIPv6InString(string inputStr, bool bInclusive = false)
		{
			long postfix = 0;
			int posIpv6End = -1;
			int posPostfixEnd = -1;

			// Returns -1 when no address is found; because at least two colons must be accepted, a
			// found address never ends before index 1.
			posIpv6End = FindValidIPv6End(inputStr);
			if (posIpv6End == -1 || posIpv6End < 1)
            {
				return (false, "");
            }
			int posPostfixMark = posIpv6End + 1;

			// The mark needs at least one character after it. A number outside 1..128 is ignored,
			// so the match stays at the address alone. For "fe80::1/64" the address ends at 6, the
			// digits at 8..9 give 64, and end becomes 10.
			if(posPostfixMark < inputStr.Length - 1)
            {
				char postfixMarkChar = inputStr[posPostfixMark];
				if (postfixMarkChar == '/' || postfixMarkChar == '%')
                {
					int posPostfixStart = posPostfixMark + 1;
					while (posPostfixStart < inputStr.Length && char.IsDigit(inputStr[posPostfixStart]))
                    {
						posPostfixStart++;
                    }
					if(posPostfixStart > posPostfixMark + 1)
                    {
						postfix = long.Parse(inputStr.Substring(posPostfixMark + 1, posPostfixStart - posPostfixMark - 1));
						if (postfix > 0 && postfix <= 128)
                        {
							posPostfixEnd = posPostfixStart - 1;
                        }
                    }
                }
            }
			int end = (posPostfixEnd != -1 ? posPostfixEnd + 1 : posIpv6End + 1);
			if (bInclusive && end != inputStr.Length)
			{
				return (false, "");
			}
			// The "::" check covers only the address part, so "1::2::3" is rejected.
			string ipv6Str = inputStr.Substring(0, posIpv6End + 1);
			int posFirstDoubleColon = ipv6Str.IndexOf("::");
			if(posFirstDoubleColon != -1)
            {
				int posLastDoubleColon = ipv6Str.LastIndexOf("::");
				if (posLastDoubleColon != posFirstDoubleColon)
					return (false, "");
            }
			return (true,inputStr.Substring(0, end));
		}

		/// <summary>
		/// 功能:FindIPv4InString 对 C#中的 IP 地址进行操作
		/// </summary>
		public static (bool, string) FindIPv4InString(string inputStr, bool bInclusive = false)
		{
			int numCount = 0;

			int dot_count = 0;

			int bytes_count = 0;

			uint address = 0;
			int i;

			for (i = 0; i < inputStr.Length; i++)
			{
				char currentChar = inputStr[i];

				// A group's first digit counts a new group. A value above 255 fails, and so does a
				// fourth digit, which rejects "0001".
				if (Char.IsDigit(currentChar))
				{
					if (numCount == 0)
					{
						bytes_count++;
					}

					address *= 10;
					address += (uint)currentChar - '0';

					if (address > 255)
					{
						return (false, "");
					}

					numCount++;

					if (numCount > 3)
					{
						return (false, "");
					}
				}
				else if (currentChar == '.')
				{
					// A dot needs a digit before it, which rejects ".1.2.3" and "1..2".
					if (numCount == 0)
					{
						return (false, "");
					}

					numCount = 0;
					address = 0;
					dot_count++;
				}
				else
				{
					if (!bInclusive)
					{
						break;
					}
					else
					{
						return (false, "");
					}
				}
			}

			// Exactly four groups and three dots are required; "1.2.3", "1.2.3.4.5" and "1.2.3.4." fail.
			if (bytes_count != 4 || dot_count != 3)
			{
				return (false, "");
			}
			return (true, inputStr.Substring(0, i));
		}

		/// <summary>
		/// Returns the index of the last character of a leading IPv6 address, or -1 when fewer than
		/// two colons were accepted.
		/// </summary>
		public static int FindValidIPv6End(string inputStr)
		{
			int posLastColon = -1;

			int colonCount = 0;

			int startIndex = -1;

			int posIpv6End = inputStr.IndexOf(':');
			// Each pass checks the text between the previous accepted colon and this one. At most
			// seven colons are taken, and a bad group stops the walk without counting its colon.
			for (; posIpv6End != -1 && colonCount < 7;
				posIpv6End = inputStr.IndexOf(':', posIpv6End + 1), colonCount++)
            {
				if (!CheckIfHexPartOfIPv6(
					inputStr.Substring(startIndex + 1, posIpv6End - startIndex - 1)))
				{
					break;
				}
				posLastColon = posIpv6End;
				startIndex = posIpv6End;
			}

			if (colonCount < 2)
			{
				return -1;
			}

			// Adding the hex run that follows the last accepted colon gives the index of its last
			// digit; for "fe80::1/64" that is 5 + 1 = 6.
			posLastColon += NumberHexInRow(inputStr.Substring(startIndex + 1));
			// When no hex follows, a single trailing colon is dropped, but the second colon of
			// "::" is kept, so "a::" ends at index 2.
			if (inputStr[posLastColon] == ':'
				&& posLastColon > 1
				&& inputStr[posLastColon - 1] != ':')
			{
				posLastColon--;
			}

			return posLastColon;
		}

		/// <summary>
		/// Given the index of a '/' or '%' mark, returns the index of the last digit of a following
		/// number in 1..128, or -1 otherwise.
		/// </summary>
		public static int FindValidIPv6Postfix(string inputStr, int posOfPostfixStart)
		{
			long postfix = 0;
			if(posOfPostfixStart < inputStr.Length - 1)
            {
				char postfixMarkChar = inputStr[posOfPostfixStart];
				if(postfixMarkChar == '/' || postfixMarkChar == '%')
                {
					int posPostfixStart = posOfPostfixStart + 1;
					while(posPostfixStart < inputStr.Length && char.IsDigit(inputStr[posPostfixStart]))
                    {
						posPostfixStart++;
                    }
					if(posPostfixStart > posOfPostfixStart + 1)
                    {
						postfix = long.Parse(inputStr.Substring(posOfPostfixStart + 1, posPostfixStart - posOfPostfixStart - 1));
						if (postfix > 0 && postfix <= 128)
						{
							return posPostfixStart - 1;
						}                        
                    }
                }
            }

			return -1;
		}

		#region 私有方法

		/// <summary>
		/// 检查字符串是否是 IPv6 的一个十六进制段(最多4位)
		/// </summary>
		private static bool CheckIfHexPartOfIPv6(string inputStr)
		{
			// An empty segment passes, as between the two colons of "::".
			if (inputStr.Length > 4)
			{
				return false;
			}

			for (int index = 0; index < inputStr.Length; index++)
			{
				if (!IsHex(inputStr[index]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 返回字符串开头连续十六进制字符的个数(最多4个)
		/// </summary>
		private static int NumberHexInRow(string inputStr)
		{
			int hexInRowCount = 0;

			for (int index = 0; index < inputStr.Length && index < 4; index++)
			{
				if (!IsHex(inputStr[index]))
				{
					break;
				}
				hexInRowCount++;
			}

			return hexInRowCount;
		}

		/// <summary>
		/// 判断字符是否在0~9/a~f/A~F范围内
		/// </summary>
		private static bool IsHex(char ch)
		{
			return ((ch >= '0' && ch <= '9') )|| ((ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F'));
		}
		#endregion
	}
}
