/*
 * Computes a keyed 32-bit value over a list of 80-character text lines. MAA_Gen reads two key
 * words from hex, Derivation expands them into six round values, and FileToMemory packs the lines
 * into a linked list of DataBlocks. For each block, BIG resets the working registers and LOAD
 * feeds the previous block's result, the block's words and two round values through Calc, one
 * multiply-and-mix step per word. The current block and Calc's masks sit in static fields, so
 * these calls must run in this order.
 */
using System.Collections.Generic;

namespace Plugin.Licens{
public class MAA1 : Protect
{
    private const int PRS_ROWLENGHT = 80;

    /// <summary>
    /// These fields are static and shared across calls. pCurr is the block LOAD reads through
    /// vect_Value, and BIG sets b1, b2 and the masks for Calc.
    /// </summary>
    private static DataBlock pCurr;
    private static DataBlock pHead;
    private static long b1;
    private static long b2;
    private static long mask_L;
    private static long mask_U;

  /// <summary>
  /// Key needs at least 16 hex digits: the first 8 become KeyLeft and the next 8 KeyRight. Returns
  /// 0 when the lines fail file_OK.
  /// </summary>
  public static long MAA_Gen( string Key, List<string> ListName )
  {
    KeyState vekt = new KeyState();

    long output = 0;

    string strKey = string.Empty;

    for (int j = 0; j < 8; j++)
    {
      strKey = strKey + Key[j];
    }
    vekt.KeyLeft = BitHandling.PBIN(strKey);              // Hk, Lk

    strKey = string.Empty;
    for (int j = 8; j < 16; j++)
    {
      strKey = strKey + Key[j];
    }
    vekt.KeyRight = BitHandling.PBIN(strKey);              // Hk, Lk

    Derivation(   ref vekt );
    
    pHead = FileToMemory( ListName );

    pCurr = pHead;

    int numL = 0;
    if (pCurr != null)
    {
      // The first block is processed as 0x79 (121) words, whatever length FileToMemory set.
      pCurr.Length = 0x79;
      while (pCurr != null)
      {
        
        BIG(ref vekt);

        // Each block after the first starts from the previous block's output, and the last block's
        // result is the one returned.
        output = LOAD( pCurr.Length, numL, ref vekt, ref output );
         
        ++numL;
        pCurr = pCurr.Next;
      }      // End of while
    }  // end of if pCurr != NULL

    return output;
  }


  /// <summary>
  /// First replaces the 0x00 and 0xFF bytes of both key halves. It then raises KeyLeft to the 4th,
  /// 6th and 8th powers and KeyRight to the 5th, 7th and 9th, each under both PMUL1 and PMUL2, and
  /// XORs each pair. The 5th-power pair is also multiplied by the square of 1 plus PBYT's mask.
  /// Each pair goes through PBYT again before becoming RoundA to RoundF.
  /// </summary>
  static void Derivation(ref KeyState vekt)
{
  long bitL = vekt.KeyLeft;
  long bitH = vekt.KeyRight;

  long lyrCNT = PBYT(ref bitL, ref bitH);

  long carry = 0x00000000;
  long ADD1 = 0x00000000;
  long Lbit=  PADD(1, lyrCNT, ref carry);

  PMUL(Lbit, Lbit, ref ADD1, ref Lbit);

  //Derivation for L
  long LL = MAA1.PMUL1(bitL, bitL);     // bit[0]^2
  long LL2 = MAA1.PMUL1(LL, LL);       // bit[0]^4
  long t1L = MAA1.PMUL1(LL, LL2);      // bit[0]^6
  long t2L = MAA1.PMUL1(LL, t1L);      // bit[0]^8
  
  //Derivation for U
  long UU  = MAA1.PMUL2(bitL, bitL);      // bit[0]^2*
  long UU2 = MAA1.PMUL2(UU, UU);         // bit[0]^4*
  long t1U = MAA1.PMUL2(UU, UU2);        // bit[0]^6*
  long t2U = MAA1.PMUL2(UU, t1U);        // bit[0]^8*

  long L_LL = PXOR(LL2, UU2);
  long L_UU = PXOR(t1L, t1U);
  long L_FF = PXOR(t2L, t2U);

  //32 Bits MSB
  long L_T0 = MAA1.PMUL1(bitH, bitH);     // bit[1]^2
  long L_T1 = MAA1.PMUL1(L_T0, L_T0);     // bit[1]^4
  long L_T2 = MAA1.PMUL1(bitH, L_T1);    // bit[1]^5
  long L_T3 = MAA1.PMUL1(L_T0, L_T2);    // bit[1]^7
  long L_T4 = MAA1.PMUL1(L_T0, L_T3);    // bit[1]^9

  //32 Bits MSB
  long U_T0 = MAA1.PMUL2(bitH, bitH);     // bit[1]^2*
  long U_T1 = MAA1.PMUL2(U_T0, U_T0);     // bit[1]^4*
  long U_T2 = MAA1.PMUL2(bitH, U_T1);    // bit[1]^5*
  long U_T3 = MAA1.PMUL2(U_T0, U_T2);    // bit[1]^7*
  long U_T4 = MAA1.PMUL2(U_T0, U_T3);    // bit[1]^9*

  long U_TT2 = PXOR( L_T2, U_T2 );
  long U_TT2_res = MAA1.PMUL2(U_TT2, Lbit);

    long L_TT3 = PXOR(L_T3, U_T3);
  long L_TT4 = PXOR(L_T4, U_T4);

  PBYT(ref L_LL, ref U_TT2_res);
  PBYT(ref L_UU, ref L_TT3);
  PBYT(ref L_FF, ref L_TT4);

  vekt.RoundA = L_LL;

  vekt.RoundB = U_TT2_res;

  vekt.RoundC = L_UU;

  vekt.RoundD = L_TT3;

  vekt.RoundE = L_FF;

  vekt.RoundF = L_TT4;
}


    // end of Derivation


    static void BIG(ref KeyState vekt)
    {
        // The constants and the three working registers are reset for every block, so each block
        // starts from the same state.
        b1 = BitHandling.PBIN("02040801");
        b2 = BitHandling.PBIN("00804021");
        mask_L = BitHandling.PBIN("BFEF7FDF");
        mask_U = BitHandling.PBIN("7DFEFBFF");

        vekt.WorkA = vekt.RoundA;
        vekt.WorkB = vekt.RoundB;

        vekt.Rotating = vekt.RoundC;
    }


    // end of BIG


    static long LOAD(int nbLayer, int maaCNT, ref KeyState vekt,ref long output)
    {
        // An empty block feeds nothing and returns 0. Otherwise RoundE and RoundF follow the words
        // as two final inputs, and WorkA XOR WorkB is the result.
        if ((maaCNT >= 1) && (nbLayer > 0))
        {
            Calc(ref vekt, output);
        }

        if (nbLayer > 0)
        {
            for (int i = 0; i < nbLayer; i++)
            {
                Calc(ref vekt, vect_Value(i));
            }

            Calc(ref vekt, vekt.RoundE);
            Calc(ref vekt, vekt.RoundF);

            return (vekt.WorkA ^ vekt.WorkB);
        }
        else
            return 0;

    }

    /// <summary>
    /// Reads from the block held in pCurr, so LOAD works on whichever block MAA_Gen has made
    /// current.
    /// </summary>
    static long vect_Value(int wordNr)
    {
        return pCurr.Words[wordNr];
    }



    /// <summary>
    /// One mixing step. Rotating turns left one bit and is XORed with RoundD, and w is XORed into
    /// both work values. Each multiplier is that rotated value plus the other work value, with the
    /// b1 or b2 bits set and the bits outside the mask cleared. WorkA is then multiplied with PMUL1
    /// and WorkB with PMUL2A.
    /// </summary>
    private static void Calc(ref KeyState vekt, long w)
    {
        vekt.Rotating = BitHandling.PCYC(vekt.Rotating);

        long UL_bits = BitHandling.PXOR(vekt.Rotating, vekt.RoundD);

        vekt.WorkA = BitHandling.PXOR(vekt.WorkA, w);
        vekt.WorkB = BitHandling.PXOR(vekt.WorkB, w);

        long carryL = 0;
        long s_tr = PADD(UL_bits, vekt.WorkB, ref carryL);
        long L_tr = PADD(UL_bits, vekt.WorkA, ref carryL);

        s_tr = BitHandling.POR(s_tr, b1);
        L_tr = BitHandling.POR(L_tr, b2);

        s_tr = BitHandling.PAND(s_tr, mask_L);
        L_tr = BitHandling.PAND(L_tr, mask_U);

        vekt.WorkA = PMUL1(vekt.WorkA, s_tr);
        vekt.WorkB = PMUL2A(vekt.WorkB, L_tr);

    }

    // end of Calc


    private static DataBlock FileToMemory(List<string> ListName)
    {
        // Packs characters four to a word, big-endian after ConvertChar, with 256 words per block.
        // With 80-character lines, 13 lines fill one block and leave 4 words for a second.
        DataBlock ListKorrekt, ListCurr;

        int wordNr;
        int lastWord = 0;
        int col, row, rowLenght;
        char ch;
        long value = 0L;

        ListKorrekt = null;
        bool bEOF = false;

        if (!file_OK(ListName))
            return null;
        rowLenght = PRS_ROWLENGHT * ListName.Count;

        col = 0;
        row = 1;
        bool moreData = true;

        do
        {
            ListCurr = new DataBlock();

            for (wordNr = 0; wordNr < 256; wordNr++)
            {
                // Compares the total character count with the characters consumed so far. The
                // check runs once per word, and 80 is a multiple of 4, so a word never straddles
                // the end of the data.
                moreData = rowLenght > col + PRS_ROWLENGHT * (row - 1);
                if (moreData)
                    lastWord = wordNr;

                for (int n = 0; n < 4; n++)
                {
                    if (moreData)
                    {
                        if (col == PRS_ROWLENGHT)
                        {
                            row++;
                            col = 0;
                        }
                        ch = ConvertChar(ListName[row - 1][col]);
                        if (n == 0)
                            value = ch;
                        else
                            value = (value << 8) + ch;
                        col++;
                    }
                    else if (n == 0)
                        bEOF = true;
                    else
                        value >>= 8;
                }

                if (!bEOF)
                    ListCurr.Words[lastWord] = value;
            }   // End of for

            ListCurr.Length = lastWord + 1;
            // Stores the last value one past Length, in the block's spare slot when it is full.
            ListCurr.Words[ListCurr.Length] = value;
            ListKorrekt = AddQue(ListKorrekt, ListCurr);
        } while (moreData);

        return ListKorrekt;
    }

    

    /// <summary>
    /// Appends item at the tail by walking the list, clearing item's Next first so the list ends
    /// there. Returns the head, which is item when the list was empty.
    /// </summary>
    private static DataBlock AddQue(DataBlock pQueHead, DataBlock item)
    {
        DataBlock cmpItem;

        if (item.Next != null)
            item.Next = null;

        cmpItem = pQueHead;

        if (cmpItem != null)
        {
            while (cmpItem.Next != null)
                cmpItem = cmpItem.Next;

            cmpItem.Next = item;
        }
        else
            pQueHead = item;

        return pQueHead;

    }


    /// <summary>
    /// Maps a fixed set of code points to other characters before packing; any code point not
    /// listed passes through unchanged.
    /// </summary>
    static char ConvertChar(char ch)
    {
        switch ((int)ch)
        {
            case 0: ch = 'Ã'; break;
            case 127: ch = 'Ã'; break;
            case 132: ch = '{'; break;
            case 133: ch = 'Ã'; break;
            case 134: ch = '}'; break;
            case 135: ch = 'Ã'; break;
            case 142: ch = '['; break;
            case 143: ch = ']'; break;
            case 144: ch = 'Ã'; break;
            case 148: ch = '|'; break;
            case 149: ch = 'Ã'; break;
            case 153: ch = '\\'; break;
            case 154: ch = 'Ã'; break;
            case 196: ch = '['; break;
            case 197: ch = ']'; break;
            case 198: ch = 'Ã'; break;
            case 214: ch = '\\'; break;
            case 215: ch = 'Ã'; break;
            case 228: ch = '{'; break;
            case 229: ch = '}'; break;
            case 230: ch = 'Ã'; break;
            case 246: ch = '|'; break;
            case 247: ch = 'Ã'; break;
        }

        return ch;
    }

    /// <summary>
    /// Returns true only for a non-null list whose lines are all exactly 80 characters; an empty
    /// list passes.
    /// </summary>
    public static bool file_OK( List<string> ListName )
    {
      bool row_lenght = false;

      if( ListName != null )
      {
        row_lenght = true;
        foreach (string list_name in ListName)
          row_lenght = ( row_lenght && (list_name.Length == PRS_ROWLENGHT));

      }

      return row_lenght;

    }   // end of file_OK
   
}
}
