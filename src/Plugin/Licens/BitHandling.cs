/*
 * Supplies 32-bit word arithmetic on long values whose low 32 bits hold the word. Addition runs
 * bit by bit through PCRBIT, so PADD can report the carry out of bit 31. PMUL builds a 64-bit
 * product from 16-bit halves with PADD, and PBYT rewrites 0x00 and 0xFF bytes in a pair of words.
 * Protect and MAA1 inherit these static helpers.
 */
using System;

namespace Plugin.Licens {
public class BitHandling
    {

      public static long PBIN( string s )
      {
          return Int64.Parse(s, System.Globalization.NumberStyles.HexNumber);
    }

      /// <summary>
      /// Keeps only the last 8 digits, so just the low word shows: 0x1F gives "0000001F".
      /// </summary>
      public static string PHEX( long tot )
      {
          string c = System.Convert.ToString(tot, 16).PadLeft(8, '0').ToUpper();
          return c.Substring(c.Length - 8, 8);
      }

      public static long PNOT(long x)
      {
          return ~x;
      }

      public static long PAND( long x, long y )
      {
          return x & y;
      }

      public static long POR( long x, long y )
      {
          return x | y;
      }

      public static long PXOR( long x, long y )
      {
          return x ^ y;
      }

      /// <summary>
      /// The low 32 bits of the result are x rotated left by one bit, but the higher bits are not
      /// cleared: 0x80000001 gives 0x100000003.
      /// </summary>
      public static long PCYC( long x )
      {
        long MSB = 0x80000000;
        if ( (x & MSB) != 0 )
            return (( x << 1 ) + 1);
        else
            return ( x << 1);
      }

      public static long PCYCL(long x)
      {
          return PCYC(x);
      }


      public static long PCYCR( long x )
      {
        long LSB = 0x00000001;
        long MSB = 0x80000000;
        if ((x & LSB) != 0)
            return ((x >> 1) + MSB);
        else
            return (x >> 1);
      }

      /// <summary>
      /// One-bit full adder: it returns the low bit of x + y + Carry and sets Carry to the high
      /// bit, so 1+1+1 returns true with Carry 1. A sum outside 0..3 returns false and clears
      /// Carry.
      /// </summary>
      private static bool PCRBIT( long x, long y, ref long Carry)
      {
        long u;
        bool RetValue = false;
        u = x + y + Carry;

        if ((u >= 0) && (u <= 3))
        {
            switch(u)
            {
                case 0:
                    Carry = 0;
                    break;
                case 1:
                    Carry = 0;
                    RetValue = true;
                    break;
                case 2:
                    Carry = 1;
                    break;
                case 3:
                    Carry = 1;
                    RetValue = true;
                    break;
            }
        }
        else
        {
            Carry = 0;
        }
        return RetValue;
      }

      /// <summary>
      /// The result is (x + y) mod 2^32, built from the low 32 bits only. c is reset on entry and
      /// ends as the carry out of bit 31, so 0xFFFFFFFF + 1 gives 0 with c = 1.
      /// </summary>
      public static long PADD(long x, long y, ref long c)
      {
        long pXbit, pYbit, retX, flagx, flagy;
        long Flag = 0x00000001;

        c = 0x00000000;
        retX = 0x00000000;

        for( int i = 0; i < 32; i++ )
        {
          // bit 0 in Flagx and Flagy
          pXbit = Flag & x;
          pYbit = Flag & y;

          // Valuing Flagx and Flagy, if Flag & Ex = 0 then flagx or flagy = 0 or =1
          flagx = pXbit / Flag; 
          flagy = pYbit / Flag;

          if (PCRBIT(flagx, flagy, ref c))
            retX = retX | Flag;

          Flag <<= 1;
        }

        return retX;
      }

      /// <summary>
      /// Returns the product of two values in 0..2^32-1 as a high word U and a low word L. L2
      /// carries the 0 to 2 overflows of L into U. Example: x = y = 0x10000 gives U = 1 and L = 0.
      /// </summary>
      public static void PMUL( long x, long y, ref long U, ref long L )
      {
        long Xdel2 = x >> 16;
        long Xdel1 = x & 0xFFFF;
        long Ydel2 = y >> 16;
        long Ydel1 = y & 0xFFFF;
        long E1, E2, E3, E4, E5, E6, E7, E8, F1, F2, L1, L2, L3;

        E1 = Xdel1 * Ydel1;
        E2 = Xdel1 * Ydel2;
        E3 = Xdel2 * Ydel1;
        E4 = Xdel2 * Ydel2;
        E5 = E2 >> 16; 
        E6 = E2 << 16;
        E7 = E3 >> 16;      
        E8 = E3 << 16;
        L1 = 0x0;
              
        L = PADD(E1, E6, ref L1);
        L2 = L1;

        L=PADD(L, E8, ref L1);        
        L2 = L2 + L1;    
                 
        U = 0x0;
                  
        F1=PADD(E5, E7, ref U);             
        F2=PADD(E4, L2, ref U);        
        L3 = 0x0;
        U=PADD(F1, F2, ref L3);      
        
      }

       /// <summary>
       /// Replaces each 0x00 or 0xFF byte, going through x and then y. carry doubles at each byte
       /// and gains 1 at each replaced byte, which then becomes carry or 0xFF - carry. Example: x =
       /// 0x00000001 and y = 0x12345678 give x = 0x01030701, leave y unchanged and return 0xE0.
       /// </summary>
       public static long PBYT(ref long x, ref long y)
       {
           byte carry = 0;
           byte progBitMask = 0xFF;

           byte[] X_temp = new byte[8];

           for (int i = 3; i >= 0; i--)
           {
               X_temp[3 - i] = (byte)((x >> (8 * i)) & progBitMask);
               X_temp[7 - i] = (byte)((y >> (8 * i)) & progBitMask);
           }       // end of for       
   
           for (int i = 0; i < 8; i++)
           {
               carry = (byte)(carry * 2);
               if (X_temp[i] == 0)
               {
                   carry++;
                   X_temp[i] = carry;
               }
               else if (X_temp[i] == 0xFF)
               {
                   carry++;
                   X_temp[i] = (byte)(0xFF - carry);
               }
           }       // end of for

           x = y = 0;


           for (int i = 0; i < 4; i++)
           {
               x = x << 8;
               x += X_temp[i];
               y = y << 8;
               y += X_temp[i + 4];
           }    // end of for

                    
           return carry;
       }

       /// <summary>
       /// The carry out of bit 31 is dropped, so 0x80000001 gives 2.
       /// </summary>
       public static long PDBL(long x)
       {
           long c = 0x00000000;
           return PADD(x, x, ref c);
       }


        /// <summary>
        /// Writes '1' wherever either string has '1'. The output has str1's length, and str2 must
        /// be at least that long.
        /// </summary>
        public static string ORSTR(string str1, string str2)
        {
            string R = string.Empty;

            for (int i = 0; i < str1.Length; i++ )
            {
                if ((str1[i] == '1') | (str2[i] == '1'))
                    R = R + '1';
                else
                    R = R + '0';

            }
            
            return R;
        }
}

}
