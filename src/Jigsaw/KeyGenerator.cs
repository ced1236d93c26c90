/*
 * Builds a random key from a fixed alphabet using a cryptographic random number generator, and
 * keeps retrying until the new key differs from the old key passed in.
 */
using UnityEngine;
using System.Security.Cryptography;

namespace Jigsaw
{
    public class KeyGenerator 
    {

        public static string GenerateKey( string oldKey, int minLength, int maxLength )
        {
            char[] charSource = { 
                'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z', 
                '1', '2', '3', '4', '5', '6', '7', '8', '9', '0',         
                'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', 
                '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '[', ']', '{', '}', ';', 
                 '\'',
                ',', '.', '<', '>', ':', '`'
            };

            int sourceLength = charSource.Length;
            string newKey = oldKey;

            RandomNumberGenerator random = RandomNumberGenerator.Create();

            // newKey starts equal to oldKey, so the loop body always runs at least once.
            while( oldKey == newKey )
            {
                newKey = string.Empty;

                // The length is drawn from minLength up to maxLength minus 1; when maxLength is at
                // most minLength, it is exactly minLength.
                int numChar = RandomRange( random, minLength, maxLength );

                for ( int i = 0; i < numChar; i++ ) 
                {
                    // Each character index is drawn from 0 to sourceLength minus 1, so every entry
                    // in charSource can be picked.
                    newKey += charSource[ RandomRange( random, 0, sourceLength ) ];
                }
            }

            random.Dispose();

            return newKey;
        }

        /// <summary>
        /// Returns a value in the range from min up to but not including max, or min itself when
        /// the range is empty.
        /// </summary>
        private static int RandomRange( RandomNumberGenerator random, int min, int max )
        {
            if ( max <= min )
            {
                return min;
            }

            byte[] buffer = new byte[ 4 ];
            random.GetBytes( buffer );
            uint value = System.BitConverter.ToUInt32( buffer, 0 );

            // Four random bytes become an unsigned value that is reduced modulo the range width;
            // the long cast keeps max minus min from overflowing int. Example: with min 0, max 10
            // and value 4294967295, the result is 0 plus 5, which is 5.
            return (int)( min + ( value % (uint)( (long)max - min ) ) );
        }
    }
}
