/*
 * Packs Vector2 and Vector3 values into flat byte arrays of 4-byte floats and reads them back.
 * Each vector takes a fixed stride of 8 or 12 bytes, with components in x, y, z order. Byte order
 * is whatever BitConverter uses on the machine, so both ends must share it.
 */
using System;
using UnityEngine;

namespace Ru.Mirefen.SocketMessaging
{
    public class ConvertTools
    {
        public static byte[] Vector3ToByteArray(Vector3 source)
        {
            return Vector3ArrayToByteArray(new Vector3[1] { source });
        }

        public static byte[] Vector2ToByteArray(Vector2 source)
        {
            return Vector2ArrayToByteArray(new Vector2[1] { source });
        }

        public static byte[] Vector2ArrayToByteArray(Vector2[] source)
        {
            // A null or empty input gives an empty array rather than an error.
            if (source == null || source.Length == 0) return new byte[0];

            var arr = new byte[8 * source.Length];

            for (var i = 0; i < source.Length; i++)
            {
                // Vector i starts at offset 8i, with x there and y four bytes later; for two
                // vectors the second y sits at byte 12.
                Buffer.BlockCopy(BitConverter.GetBytes(source[i].x), 0,
                                 arr, i * 8, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(source[i].y), 0,
                                 arr, i * 8 + 4, 4);
            }

            return arr;
        }

        public static byte[] Vector3ArrayToByteArray(Vector3[] source)
        {
            if (source == null || source.Length == 0) return new byte[0];

            // Twelve bytes per vector: two vectors need 24, and the second vector's z lands at
            // byte 20.
            var bytes = new byte[12 * source.Length];

            for (var i = 0; i < source.Length; i++)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(source[i].x), 0, bytes, i * 12, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(source[i].y), 0, bytes, i * 12 + 4, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(source[i].z), 0, bytes, i * 12 + 8, 4);
            }

            return bytes;
        }

        public static Vector3[] ByteArrayToVector3Array(byte[] bytes)
        {
            // Integer division drops a partial tail; 25 bytes yield two vectors and the last byte
            // is ignored.
            var result = new Vector3[bytes.Length / 12];

            for (var i = 0; i < result.Length; i++)
            {
                result[i].x = BitConverter.ToSingle(bytes, i * 12);
                result[i].y = BitConverter.ToSingle(bytes, i * 12 + 4);
                result[i].z = BitConverter.ToSingle(bytes, i * 12 + 8);
            }

            return result;
        }

        public static Vector3 ByteArrayToVector3(byte[] bytes)
        {
            // Reads only the first 12 bytes; a shorter array makes BitConverter throw.
            Vector3 result;

            result.x = BitConverter.ToSingle(bytes, 0);
            result.y = BitConverter.ToSingle(bytes, 4);
            result.z = BitConverter.ToSingle(bytes, 8);

            return result;
        }

        public static Vector2 ByteArrayToVector2(byte[] bytes)
        {
            // Needs at least 8 bytes; otherwise the array is empty and indexing it throws.
            var result = ByteArrayToVector2Array(bytes);
            return result[0];
        }

        public static Vector2[] ByteArrayToVector2Array(byte[] bytes)
        {
            var result = new Vector2[bytes.Length / 8];

            for (var i = 0; i < result.Length; i++)
            {
                result[i].x = BitConverter.ToSingle(bytes, i * 8);
                result[i].y = BitConverter.ToSingle(bytes, i * 8 + 4);
            }

            return result;
        }
    }
}
