/*
 * Checks the licence library's public calls against fixed expected values, using xunit facts. They
 * cover MAA_Gen over texts that Lines builds, the line-length test in file_OK, the Protect
 * multiplications and PBYT byte replacement, hex conversion both ways, bit rotation of vectors and
 * strings, ORSTR, and a module's ordered list of parts.
 */
using System.Collections.Generic;
using Xunit;

namespace Plugin.Licens.Tests {
/// <summary>
/// The library's public calls as a caller makes them; MAA1 keeps static state, so these run in
/// one class, one at a time.
/// </summary>
public class LicensTests
  {
      /// <summary>
      /// Builds one line per letter, each line that letter repeated 80 times, which is the line
      /// length file_OK accepts.
      /// </summary>
      private static List<string> Lines(params char[] letters)
      {
          List<string> lines = new List<string>();
          foreach (char letter in letters)
              lines.Add(new string(letter, 80));
          return lines;
      }

      [Fact]
      public void MAA_Gen_authenticates_80_column_text_and_refuses_other_layouts()
      {
          Assert.Equal(0xAD33DBD5L, MAA1.MAA_Gen("0123456789ABCDEF", Lines('A', 'B')));
          // The same text under a second key gives a different value, so the key changes the
          // result.
          Assert.Equal(0x9905BC58L, MAA1.MAA_Gen("00FF00FF00000000", Lines('A', 'B')));

          List<string> shortLine = Lines('A');
          shortLine.Add(new string('B', 79));
          // A single 79-character line makes MAA_Gen return 0 for the whole text instead of a
          // value.
          Assert.Equal(0L, MAA1.MAA_Gen("0123456789ABCDEF", shortLine));
      }

      [Fact]
      public void MAA_Gen_chains_the_blocks_of_a_text_over_1024_characters()
      {
          char[] letters = "ABCDEFGHIJKLM".ToCharArray();
          // Thirteen lines of 80 characters make 1040 characters, just over 1024.
          Assert.Equal(0x1C09FBB1L, MAA1.MAA_Gen("0123456789ABCDEF", Lines(letters)));
          letters[12] = 'Z';
          // Only the thirteenth line changed, so the text past 1024 characters still changes the
          // result.
          Assert.Equal(0x7E2A3BA4L, MAA1.MAA_Gen("0123456789ABCDEF", Lines(letters)));
      }

      [Fact]
      public void File_OK_wants_every_line_80_characters()
      {
          Assert.True(MAA1.file_OK(Lines('A', 'B')));
          Assert.False(MAA1.file_OK(null));
          Assert.False(MAA1.file_OK(new List<string> { new string('A', 80), "short" }));
      }

      [Fact]
      public void Multiplications_and_byte_replacement_give_the_ISO_8731_2_test_values()
      {
          Assert.Equal(0xD2L, Protect.PMUL1(0x0000000F, 0x0000000E));
          Assert.Equal(0xFFFFFF2DL, Protect.PMUL1(0xFFFFFFF0, 0x0000000E));
          Assert.Equal(0xFFFFFF3AL, Protect.PMUL2(0xFFFFFFF0, 0x0000000E));
          Assert.Equal(0xB6L, Protect.PMUL2(0xFFFFFFF0, 0xFFFFFFF1));
          Assert.Equal(0xFFFFFF3AL, Protect.PMUL2A(0xFFFFFFF0, 0x0000000E));

          long x = 0xAB00FFCD, y = 0xFFEF0001;
          Assert.Equal(0x6AL, BitHandling.PBYT(ref x, ref y));
          Assert.Equal((0xAB01FCCDL, 0xF2EF3501L), (x, y));

          // PBYT takes both words by ref and changes them, as well as returning a byte.
          x = 0; y = 0;
          Assert.Equal(0xFFL, BitHandling.PBYT(ref x, ref y));
          Assert.Equal((0x0103070FL, 0x1F3F7FFFL), (x, y));
      }

      [Fact]
      public void PHEX_gives_the_low_8_digits_and_PBIN_reads_them_back()
      {
          // Minus one gives eight F digits, so only the low 32 bits are printed.
          Assert.Equal("FFFFFFFF", BitHandling.PHEX(-1));
          Assert.Equal("000001AB", BitHandling.PHEX(0x1AB));
          Assert.Equal(0x02040801L, BitHandling.PBIN("02040801"));
      }

      [Fact]
      public void Vector_rotations_undo_each_other_and_XOR_with_itself_is_zero()
      {
          char[] v = new char[Protect.MAX_VECT];
          for (int i = 0; i < v.Length; i++)
              v[i] = (char)((i * 37 + 0x81) & 0xFF);
          char[] copy = (char[])v.Clone();

          Assert.Equal(copy, Protect.CYC_VR(Protect.CYC_VL(v, Protect.MAX_VECT), Protect.MAX_VECT));
          // Rotating {0x80, 0x41} left by one bit: 0x80 loses its top bit and becomes 0x00, and
          // 0x41 shifts to 0x82 and takes that bit as 0x01, giving 0x83.
          Assert.Equal(new char[] { (char)0x00, (char)0x83 }, Protect.CYC_VL(new char[] { (char)0x80, (char)0x41 }, 2));
          Assert.Equal(new char[Protect.MAX_VECT], Protect.XOR_Vect_Vect(copy, copy));
      }

      [Fact]
      public void String_rotation_keeps_each_character_a_byte_and_CYC_SR_undoes_it()
      {
          Assert.Equal("\u0000\u0083", Protect.CYC_SL("\u0080A"));
          // 0xFF shifts to 0xFE with its top bit carried into 0x01, which shifts to 0x02 and
          // becomes 0x03.
          Assert.Equal("\u00FE\u0003", Protect.CYC_SL("\u00FF\u0001"));
          Assert.Equal("\u0082\u0084", Protect.CYC_SL("AB"));
          foreach (string s in new[] { "\u0080A", "AB", "\u00FF\u0001" })
              Assert.Equal(s, Protect.CYC_SR(Protect.CYC_SL(s)));
      }

      [Fact]
      public void ORSTR_sets_a_one_where_either_string_has_one()
      {
          Assert.Equal("1101", BitHandling.ORSTR("1001", "0101"));
      }

      [Fact]
      public void A_module_keeps_its_parts_in_order_each_on_or_off()
      {
          // The enum declares no named members, so a number is cast to it.
          CydemexPSModul modul = new CydemexPSModul((CydemexPSModulTyp)1);
          modul.Details.AddLast(new CydemexPSModulDetalj(modul, "First", "01", true));
          modul.Details.AddLast(new CydemexPSModulDetalj(modul, "Second", "02", true));
          // The second part is turned off after it is added, reaching it through Details.Last.
          modul.Details.Last.Value.Aktiv = false;

          Assert.Equal((CydemexPSModulTyp)1, modul.ModulTyp);
          Assert.Equal("01", modul.Details.First.Value.ModulKod);
          Assert.Equal("02", modul.Details.Last.Value.ModulKod);
          Assert.True(modul.Details.First.Value.Aktiv);
          Assert.False(modul.Details.Last.Value.Aktiv);
      }
  }
}
