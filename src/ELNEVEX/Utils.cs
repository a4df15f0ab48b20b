/*
 * Independent static helpers with no shared state: setting up folders for save data, stripping
 * color tags and validating user input, packing and quantizing bytes, hashing, and turning a
 * direction into a heading. None of them calls another, so each can be changed on its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELNEVEX {

    public class Utils {

        public static string getSavegameDir() {
            string res = string.Empty;
            // On the web player no folders are touched and the empty string is returned, so
            // callers must handle an empty path.
            if( !Application.isWebPlayer ) {
                // Folders
                res = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                res += "/Northwind Studio/ELNEVEX";
                res = res.Replace('\\','/');
                // Directory
                string rd = res + "/replay";
                if( !System.IO.Directory.Exists(rd) ) {
                    Debug.Log("Creating savegame directory: " + rd);
                    System.IO.Directory.CreateDirectory(rd);
                }
                string ld = res + "/levels";
                if( !System.IO.Directory.Exists(ld) ) {
                    Debug.Log("Creating levels directory: " + ld);
                    System.IO.Directory.CreateDirectory(ld);
                }
            }
            return res;
        }

        public static string getUncoloredString( string orig ) {
            // Closing tags are removed in one pass, then each opening tag is cut from its start
            // through the next '>', so "<color=red>Hi</color>" gives "Hi"; an opening tag with no
            // '>' stops the loop and stays in the text.
            string res = orig.Replace("</color>",string.Empty);
            while( true ) {
                int pos = res.IndexOf("<color=");
                if( pos < 0 ) break;
                int spos = res.IndexOf('>',pos);
                if( spos < 0 ) break;
                res = res.Remove(pos,spos - pos + 1);
            }
            return res;
        }

        public static float computeActorHeading( Vector3 dir ) {
            dir.Normalize();
            // Atan2(x, z) measures the angle from +Z toward +X, so (1,0,0) gives 90 and (0,0,-1)
            // gives 180; y does not change the angle.
            return Mathf.Rad2Deg * Mathf.Atan2(dir.x,dir.z);
        }

        // Unpack to 4 bytes from an int
        public static void unpackBytes( uint packed, out byte b1, out byte b2, out byte b3, out byte b4 ) {
            // Little-endian split, with b1 as the lowest byte, so 0x11223344 gives b1=0x44 and
            // b4=0x11; packBytes reverses it.
            b1 = (byte)(packed);
            b2 = (byte)(packed >> 8);
            b3 = (byte)(packed >> 16);
            b4 = (byte)(packed >> 24);
        }

        public static int packBytes( byte b1, byte b2, byte b3, byte b4 ) {
            // The result is a signed int, so a b4 of 0x80 or more gives a negative value.
            return b1 | (b2 << 8) | (b3 << 16) | (b4 << 24);
        }

        public static void setBit( ref byte b, int bitIndex, bool val ) {
            if( val == true ) {
                b |= (byte)(1 << bitIndex);
            } else {
                b &= (byte)(~(1 << bitIndex));
            }
        }

        public static bool isBitSet( byte b, int bitIndex ) {
            return (b & (1 << bitIndex)) == (1 << bitIndex);
        }

        public static byte float2byte( float val, float min, float max ) {
            // Maps min..max onto 0..255 by truncation: val 0.5 in 0..1 gives 127, and
            // byte2float(127) gives about 0.498, so a round trip can lose up to one step.
            float range = max - min;
            float fin = (val - min) / range;
            return (byte)(fin * 255.0f);
        }

        public static float byte2float( byte val, float min, float max ) {
            float range = max - min;
            float v = val / 255.0f;
            return v * range + min;
        }

        public static string CreateSha1Hash(string input) {
            // Use input string to calculate bytes and hash
            System.Security.Cryptography.HashAlgorithm sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] inputBytes = System.Text.Encoding.Default.GetBytes(input);
            byte[] hash = sha1.ComputeHash(inputBytes);
            sha1.Clear();
            string out_str = String.Empty;
            // Two lowercase hex characters per byte, so a SHA-1 digest becomes 40 characters.
            foreach (byte b in hash) {
                out_str += b.ToString("x2");
            }
            return out_str;
        }

        // Validate strings
        public static bool isUsernameValid( string username ) {
            // Reject names with leading or trailing whitespace
            if( username != username.Trim() ) {
                return false;
            }
            // allow letters, digits, whitespace, brackets, underscores, dots and dashes
            string pattern = @"^[\[\]\sa-zA-Z0-9_.-]+$";
            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(pattern);
            return rgx.Match(username).Success;
        }

        public static bool _isEmailValid( string email ) {
            // Only the empty string is rejected up front; the regex then needs a local part, an
            // '@' and either a bracketed dotted-number address or a domain ending in two or more
            // letters.
            if( email == string.Empty ) return false;
            string pattern = "^(([^<>()[\\]\\\\.,;:\\s@\\\"]+(\\.[^<>()[\\]\\\\.,;:\\s@\\\"]+)*)|(\\\".+\\\"))@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\])|(([a-zA-Z\\-0-9]+\\.)+[a-zA-Z]{2,}))$";
            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(pattern);
            return rgx.Match(email).Success;
        }
    }
}
