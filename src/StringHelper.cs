/*
 * Formats numbers for display: GetKMBString shortens large counts with K, M, B or T suffixes, and
 * GetFormattedNumber gives en-US grouped whole numbers.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;
using System;

public static class StringHelper

{

	public static string GetKMBString(long num)
	{
		string[] res_arr = new string[4] { "K", "M", "B", "T" };
		
		string res = num + "";
		
		// Tries 1000^4 down to 1000^1, so the largest power that fits picks the suffix.
		for(int i = res_arr.Length;i > 0;i--)
		{
			double posb = Math.Pow(1000, i);
			
			if(num >= posb)
			{
				res = (num/posb).ToString(CultureInfo.InvariantCulture);
				
				if(res.Contains("."))
				{
					// Keeps at most two decimals, truncated: 1234567 gives 1.234567, cut to
					// "1.23"; 1500 gives "1.5".
					int increment = 2;
					
					int len = res.Length - 1 - res.IndexOf(".");
					
					if(len > 1)
						increment++;
					
					res = res.Substring(0, res.IndexOf(".") + increment);
					
				}
				
				if(res.Contains("."))
				{
					string[] str_arr = res.Split('.');
					
					// Decimals of only zeros are dropped, e.g. 2001000 gives "2.00", which becomes
					// "2".
					if(str_arr[1] == "0" || str_arr[1] == "00")
						res = str_arr[0];
				}
				
				// --i maps power i to its suffix, e.g. 1000^2 to "M".
				res += res_arr[--i];
				break;
			}

			else if(i == 1 && res.Contains("."))
			{
				string[] str_arr = res.Split('.');
				
				if(str_arr[1] == "0" || str_arr[1] == "00")
					res = str_arr[0];
			}
		}
		
		return res;
	}
	
	public static string GetFormattedNumber(double v)
	{
		// {0:N} gives two decimals, e.g. 1234.5 → "1,234.50"; dropping three characters leaves
		// "1,234".
		string res = string.Format(new CultureInfo("en-US"), "{0:N}", v);
		
		List<char> str_arr = new List<char>(res.ToCharArray());
		
		str_arr.RemoveAt(str_arr.Count - 1);
		str_arr.RemoveAt(str_arr.Count - 1);
		str_arr.RemoveAt(str_arr.Count - 1);
		
		return new string(str_arr.ToArray());
	}
}
