/*
 * Builds a request string from a five-byte header, the route's bytes and the JSON text. The header
 * holds the message id as four big-endian bytes, then the route length. The header and route bytes
 * are read as ISO-8859-1 text, and the JSON is appended after them.
 */
using System;
using System.Text;

namespace pomeloUnityClient 
{
	public class Protocol
	{

		/// <summary>
		/// Four bytes of id plus one byte of route length.
		/// </summary>
		const int HEADER = 5;


		public Protocol ()
		{

		}

		public static string encode (int id, string route, SimpleJson.JsonObject jsonObject )
        {
            // The route length must fit in the single length byte.
            if (route.Length > 255)
            {
                throw new ArgumentException("route maxlength is overflow");
            }
            byte[] byteArray = new byte[HEADER + route.Length];
            int offset = 0;

            // Highest byte first; for example, id 258 gives 0, 0, 1, 2.
            byteArray[offset++] = (Convert.ToByte((id >> 24) & 0xff));
            byteArray[offset++] = (Convert.ToByte((id >> 16) & 0xff));
            byteArray[offset++] = (Convert.ToByte((id >> 8) & 0xff));
            byteArray[offset++] = (Convert.ToByte((id) & 0xff));
            byteArray[offset++] = (Convert.ToByte((route.Length) & 0xff));

            char[] routeChars = route.ToCharArray();
            for (int i = 0, l = routeChars.Length; i < l; i++)
            {
                // Convert.ToByte throws OverflowException for a char above 255, so the route must
                // use Latin-1 characters.
                byteArray[offset++] = (Convert.ToByte(routeChars[i]));
            }

            string byteArrayString=string.Empty;
            try
            {
                // ISO-8859-1 turns each byte into the char of the same code, which the server
                // reads back; UTF-8 would replace the bytes of 128 and above.
                byteArrayString = Encoding.GetEncoding("ISO-8859-1").GetString(byteArray);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(string.Format( "Error in new Encoding.GetString:{0}", ex.Message));
            }
            // If the decoding threw, byteArrayString stays empty and only the JSON text is
            // returned.
            return (byteArrayString + jsonObject.ToString());
        }//encode

	}

}
