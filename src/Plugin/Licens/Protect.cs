/*
 * Adds 32-bit modular multiplications that fold a 64-bit product back into one word, plus one-bit
 * rotations and XOR over byte vectors and strings. PMUL1, PMUL2 and PMUL2A all start from PMUL's
 * high/low split and differ in how they re-add the high word and the carries; MAA1 calls them in
 * its key derivation and in its per-word step. The vector helpers take char arrays whose elements
 * each hold one byte and use at most MAX_VECT elements.
 */
namespace Plugin.Licens{
public class Protect : BitHandling
{
    public const int MAX_VECT = 20;

    /// <summary>
    /// Adds the high and low words, then adds the carry of that sum back in. Example: x = y =
    /// 0x10000 gives U = 1 and L = 0, so the result is 1.
    /// </summary>
    public static long PMUL1(long x, long y)
    {
      long L = 0;
      long U = 0;

      PMUL(x, y, ref U, ref L);

      long flowC = 0;
      long L_U_Sum = PADD(U, L, ref flowC);
      long U_flowC_Sum = PADD(L_U_Sum, flowC, ref L);

      return U_flowC_Sum;
    }

    // end of PMUL1

    public static long PMUL2(long x, long y)
    {
      // Adds twice the high word to the low word and re-adds the carries from doubling U and from
      // adding L as 2 each. Example: x = y = 0x10000 gives 2.
      long L = 0;
      long U = 0;
      PMUL(x, y, ref U, ref L);

      long overflowU = 0;
      long Sum4h = PADD(U, U, ref overflowU);
      overflowU = PDBL(overflowU);

      long overflowL = 0;
      long Sum3h = PADD(Sum4h, overflowU, ref overflowL);

      long ADD_4h_3h_1m2l = PADD(Sum3h, L, ref overflowL);
      
      overflowL = PDBL(overflowL);

      long Sum4 = PADD(ADD_4h_3h_1m2l, overflowL, ref U);

      return Sum4;

    }

    // end of PMUL2


    public static long PMUL2A(long x, long y)
    {
      // Works like PMUL2, except that only the carry from adding L is re-added, as 2.
      long L = 0;
      long U = 0;

      PMUL(x, y, ref U, ref L);

      long overflowU = 0;
      long Sum4h = PADD(U, U, ref overflowU);


      long Sum4 = PADD(Sum4h, L, ref overflowU);

      overflowU = PDBL(overflowU);

      long Result_Sum4 = PADD(Sum4, overflowU, ref U);

      return Result_Sum4;
    }

    /// <summary>
    /// Rotates the first l bytes (at most MAX_VECT) left by one bit in place, treating them as one
    /// big-endian number. The bit out of v[0] wraps into the last byte, so {0x80, 0x01} becomes
    /// {0x00, 0x03}.
    /// </summary>
    public static char[] CYC_VL(char[] v, int l)
    {
      byte MSB = 0x80;
      if (l >= MAX_VECT)
        l = MAX_VECT;

      bool carry = false;
      int value = 0;
      for (int i = l - 1; i >= 0; i--)
      {
        bool prevCarry = carry;
        carry = (MSB & v[i]) != 0;
        value = v[i];
        if ((value & MSB) != 0)
          value -= MSB;
        value <<= 1;
        if (prevCarry)
          value++;
        v[i] = (char)value;
      }

      value = v[l - 1];
      if (carry)
        value++;
      v[l - 1] = (char)value;
      return v;
    }

    /// <summary>
    /// Right-rotation counterpart of CYC_VL, with the bit out of the last byte wrapping into v[0]:
    /// {0x01, 0x00} becomes {0x00, 0x80}.
    /// </summary>
    public static char[] CYC_VR(char[] v, int l)
    {
      int value = 0;
      byte LSB = 0x01;
      if (l >= MAX_VECT)
        l = MAX_VECT;

      bool carry = false;
      for (int i = 0; i < l; i++)
      {
        bool prevCarry = carry;
        carry = (LSB & v[i]) != 0;
        value = v[i];
        value >>= 1;
        if (prevCarry)
          value += 0x80;
        v[i] = (char)value;
      }

      value = v[0];
      if (carry)
        value += 0x80;
      v[0] = (char)value;
      return v;
    }

    /// <summary>
    /// XORs the low bytes of the first MAX_VECT elements into a new array, so both inputs need at
    /// least that many elements.
    /// </summary>
    public static char[] XOR_Vect_Vect(char[] v1, char[] v2)
    {
      char[] result = new char[MAX_VECT];
      for (int i = 0; i < MAX_VECT; i++)
      {
        byte b1 = (byte)v1[i];
        byte b2 = (byte)v2[i];
        result[i] = (char)(b1 ^ b2);
      }
      return result;
    }

    /// <summary>
    /// Rotates the characters left by one bit as CYC_VL does the bytes of a vector; an empty string
    /// throws.
    /// </summary>
    public static string CYC_SL(string str)
    {
      byte MSB = 0x80;
      int len = str.Length;
      bool carry = false;
      int value = 0;
      char[] chars = str.ToCharArray();
      for (int i = len - 1; i >= 0; i--)
      {
        bool prevCarry = carry;
        carry = (MSB & chars[i]) != 0;
        value = chars[i];
        if ((value & MSB) != 0)
          value -= MSB;
        value <<= 1;
        if (prevCarry)
          value++;
        chars[i] = (char)value;
      }

      value = chars[len - 1];
      if (carry)
        value++;
      chars[len - 1] = (char)value;
      return new string(chars);
    }

    /// <summary>
    /// String form of CYC_VR over every character; an empty string throws.
    /// </summary>
    public static string CYC_SR(string str)
    {
      byte LSB = 0x01;
      int len = str.Length;
      bool carry = false;
      int value = 0;
      char[] chars = str.ToCharArray();
      for (int i = 0; i < len; i++)
      {
        bool prevCarry = carry;
        carry = (LSB & chars[i]) != 0;
        value = chars[i];
        value >>= 1;
        if (prevCarry)
          value += 0x80;
        chars[i] = (char)value;
      }

      value = chars[0];
      if (carry)
        value += 0x80;
      chars[0] = (char)value;
      return new string(chars);
    }
}
}
