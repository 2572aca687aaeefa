/*
 * Spells a double out as uppercase Spanish words (idioma 1) or English words, followed by the
 * cents as two digits over 100 and a currency label. The integer part is zero-padded to fifteen
 * digits and walked as five three-digit groups. Each group becomes hundreds, tens and units words
 * from three lookup tables. NL30550_LOOP then appends those words plus the group's scale word to
 * the running text. Only the text returned from each NL30550_LOOP call carries forward, and the
 * currency suffix is chosen from MONEDA at the end.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace VelleLio.Base.Utils
{
    /// <summary>
    /// Clase que convierte un número en su representación en texto.
    /// </summary>
    public class Num2Letra
	{
		/// <summary>
		/// Any idioma value other than 1 selects the English words.
		/// </summary>
		public static string Convertir(double NLNUM, 
            string MONEDA,
            int idioma = 1,
			string strMonedaSingular = "PESO",
			string strMonedaPlural = "PESOS")
		{
			double SWENT0 = 0;
			int NLI = 0;
			var NLCDU = new string(' ', 4);
			var NLCDD = new string(' ', 4);
			var NLCDC = new string(' ', 4);
			var RUB = new string(' ', 10);
			var CEN = new string(' ', 10);
			var DEC = new string(' ', 10);
			var UNI = new string(' ', 10);
			var NLLET = new string(' ', 170);
			int SWMILL = 0;
			var X = new string(' ', 200);
			var ARRUNI = new string[10];
			var ARRDEC = new string[10];
			var ARRUNI_1 = new string[30];
			var NLCENT = new string(' ', 3);
			string NLCADENA;

		    // ARRUNI_1 holds whole words for 0 to 29, so irregular forms such as QUINCE or
		    // VEINTIUN need no composing. ARRDEC holds the tens and ARRUNI the hundreds, each
		    // indexed by a single digit, and index 0 is empty in all three tables.
		    ARRUNI_1[0] = "";
		    ARRDEC[0] = "";
		    ARRUNI[0] = "";
            ARRUNI_1[1] = idioma == 1 ? "UN " : "ONE ";
            ARRDEC[1] = idioma == 1 ? "DIEZ " : "TEN ";
            ARRUNI[1] = idioma == 1 ? "CIENTO " : "HUNDRED ";
		    ARRUNI_1[2] = idioma == 1 ? "DOS " : "TWO ";
		    ARRDEC[2] = idioma == 1 ? "VEINTE " : "TWENTY ";
		    ARRUNI[2] = idioma == 1 ? "DOSCIENTOS " : "TWO HUNDRED ";
		    ARRUNI_1[3] = idioma == 1 ? "TRES " : "THREE ";
		    ARRDEC[3] = idioma == 1 ? "TREINTA " : "THIRTY ";
		    ARRUNI[3] = idioma == 1 ? "TRESCIENTOS " : "THREE HUNDRED ";
		    ARRUNI_1[4] = idioma == 1 ? "CUATRO " : "FOUR ";
		    ARRDEC[4] = idioma == 1 ? "CUARENTA " : "FORTY ";
		    ARRUNI[4] = idioma == 1 ? "CUATROCIENTOS " : "FOUR HUNDRED ";
		    ARRUNI_1[5] = idioma == 1 ? "CINCO " : "FIVE ";
		    ARRDEC[5] = idioma == 1 ? "CINCUENTA " : "FIFTY ";
		    ARRUNI[5] = idioma == 1 ? "QUINIENTOS " : "FIVE HUNDRED ";
		    ARRUNI_1[6] = idioma == 1 ? "SEIS " : "SIX ";
		    ARRDEC[6] = idioma == 1 ? "SESENTA " : "SIXTY ";
		    ARRUNI[6] = idioma == 1 ? "SEISCIENTOS " : "SIX HUNDRED ";
		    ARRUNI_1[7] = idioma == 1 ? "SIETE " : "SEVEN ";
		    ARRDEC[7] = idioma == 1 ? "SETENTA " : "SEVENTY ";
		    ARRUNI[7] = idioma == 1 ? "SETECIENTOS " : "SEVEN HUNDRED ";
		    ARRUNI_1[8] = idioma == 1 ? "OCHO " : "EIGHT ";
		    ARRDEC[8] = idioma == 1 ? "OCHENTA " : "EIGHTY ";
		    ARRUNI[8] = idioma == 1 ? "OCHOCIENTOS " : "EIGHT HUNDRED";
		    ARRUNI_1[9] = idioma == 1 ? "NUEVE " : "NINE ";
		    ARRDEC[9] = idioma == 1 ? "NOVENTA " : "NINETY ";
		    ARRUNI[9] = idioma == 1 ? "NOVECIENTOS " : "NINE HUNDRED ";

		    ARRUNI_1[10] = idioma == 1 ? "DIEZ " : "TEN ";
		    ARRUNI_1[11] = idioma == 1 ? "ONCE " : "ELEVEN ";
		    ARRUNI_1[12] = idioma == 1 ? "DOCE " : "TWELVE ";
		    ARRUNI_1[13] = idioma == 1 ? "TRECE " : "THIRTEEN ";
		    ARRUNI_1[14] = idioma == 1 ? "CATORCE " : "FOURTEEN ";
		    ARRUNI_1[15] = idioma == 1 ? "QUINCE " : "FIFTEEN ";
		    ARRUNI_1[16] = idioma == 1 ? "DIECISEIS " : "SIXTEEN ";
		    ARRUNI_1[17] = idioma == 1 ? "DIECISIETE " : "SEVENTEEN ";
		    ARRUNI_1[18] = idioma == 1 ? "DIECIOCHO " : "EIGHTEEN ";
		    ARRUNI_1[19] = idioma == 1 ? "DIECINUEVE " : "NINETEEN ";
		    ARRUNI_1[20] = idioma == 1 ? "VEINTE " : "TWENTY ";
		    ARRUNI_1[21] = idioma == 1 ? "VEINTIUN " : "TWENTYONE ";
		    ARRUNI_1[22] = idioma == 1 ? "VEINTIDOS " : "TWENTYTWO ";
		    ARRUNI_1[23] = idioma == 1 ? "VEINTITRES " : "TWENTYTHREE ";
		    ARRUNI_1[24] = idioma == 1 ? "VEINTICUATRO " : "TWENTYFOUR ";
		    ARRUNI_1[25] = idioma == 1 ? "VEINTICINCO " : "TWENTYFIVE ";
		    ARRUNI_1[26] = idioma == 1 ? "VEINTISEIS " : "TWENTYSIX ";
		    ARRUNI_1[27] = idioma == 1 ? "VEINTISIETE " : "TWENTYSEVEN ";
		    ARRUNI_1[28] = idioma == 1 ? "VEINTIOCHO " : "TWENTYEIGHT";
		    ARRUNI_1[29] = idioma == 1 ? "VEINTINUEVE " : "TWENTYNINE";

		    if (!(Math.Abs(NLNUM) < 1000000000000000.0))
		    {
		        NLLET = Conversion.Str(NLNUM);
                Interaction.Beep();
		    }

		    // Integer part by truncation; the +0.002 lifts a value such as 4.9999999 stored for 5
		    // over the boundary before Fix cuts off the fraction.
		    SWENT0 = Conversion.Fix(NLNUM + 0.002);
		    NLCADENA = Conversion.Str(SWENT0);
		    // Conversion.Str puts a leading space before a non-negative number, which Mid(...,2)
		    // drops, so padding to 16 minus that length gives exactly fifteen digits: 1234 becomes
		    // " 1234" (length 5), then eleven zeros plus "1234".
		    NLCADENA = RepeatCharacter(16 - Strings.Len(NLCADENA), "0") + Strings.Mid(NLCADENA, 2);

		    // Cents as two digits: for 1234.56 the fraction is 0.562, times 100 is 56.2, Fix gives
		    // 56, plus 100 gives 156, and the right two characters are "56"; for 0.05 the sum is
		    // 105, which keeps "05".
		    NLCENT = Strings.Right(Conversion.Str(100 + Conversion.Fix((NLNUM - Conversion.Fix(NLNUM) + 0.002)*100)), 2);
		    NLLET = "";
		    SWMILL = 0;
		    if (SWENT0.Equals(0))
		        NLLET = idioma == 1 ? "CERO " : "ZERO ";
		    else
		    {
		        // Group 1 is the billones place (twelve zeros), group 2 thousands of millions,
		        // group 3 millions, group 4 thousands and group 5 units, matching the scale words
		        // chosen in NL30550_LOOP.
		        for (int NLSTR = 1; NLSTR <= 5; NLSTR++)
		        {
		            var flag = true;
		            RUB = "";
		            CEN = "";
		            DEC = "";
		            UNI = "";
		            X = Strings.Mid(NLCADENA, NLSTR*3 - 2, 3);
		            // Remembers a non-zero thousands-of-millions group so that an all-zero
		            // millions group still gets its MILLONES word.
		            if (NLSTR.Equals(2) && !X.Equals("000")) SWMILL = 1;
		            NLCDU = Strings.Mid(X, 1, 1);
		            NLCDD = Strings.Mid(X, 2, 1);
		            NLCDC = Strings.Mid(X, 3, 1);
		            if (X.Equals("000"))
		            {
		                // Example 5000000000: group 2 "005" emits CINCO MIL, then group 3 "000"
		                // passes empty words here, so only MILLONES is appended, giving CINCO MIL
		                // MILLONES.
		                if (NLSTR.Equals(3) && SWMILL.Equals(1))
		                {
		                    var output = NL30550_LOOP(NLSTR, RUB, X, NLLET, CEN, DEC, UNI, SWMILL, ref idioma);
                            NLLET = output.NLLET;
		                    flag = false;
		                }
		                else
		                    flag = false;
		            }

		            if (!flag) continue;

		            // Exactly one hundred uses CIEN, because the CIENTO prefix from ARRUNI only
		            // fits when more digits follow.
		            if (X.Equals("100"))
		            {
		                CEN = idioma == 1 ? "CIEN " : "HUNDRED ";
		                var output = NL30550_LOOP(NLSTR, RUB, X, NLLET, CEN, DEC, UNI, SWMILL, ref idioma);
                        NLLET = output.NLLET;
		                continue;
		            }

                    int indexARRUNIcdu = Convert.ToInt32(!string.IsNullOrEmpty(NLCDU) ? NLCDU : "0");
		            if (indexARRUNIcdu > 0)
		                CEN = ARRUNI[indexARRUNIcdu];

		            // Last two digits under 30 come as one word from ARRUNI_1, so "125" gives
		            // CIENTO plus VEINTICINCO; 0 maps to the empty entry, so "200" yields only
		            // DOSCIENTOS.
		            var valNLCDD = Convert.ToInt32(Conversion.Val(NLCDD + NLCDC));
		            if (valNLCDD < 30)
		            {
		                DEC = ARRUNI_1[valNLCDD];
		                var output = NL30550_LOOP(NLSTR, RUB, X, NLLET, CEN, DEC, UNI, SWMILL, ref idioma);
                        NLLET = output.NLLET;
		                flag = false;
		            }
		            if (!flag) continue;

                    // From 30 upward, the tens and units words are joined: "45" gives CUARENTA
                    // plus Y CINCO in Spanish, and FORTY FIVE in English with no joiner.
                    int indexARRDECnlcdd = Convert.ToInt32(!string.IsNullOrEmpty(NLCDD) ? NLCDD : "0");
		            if (indexARRDECnlcdd > 0)
		                DEC = ARRDEC[indexARRDECnlcdd];

                    int indexArrUni1NLCDC = Convert.ToInt32(!string.IsNullOrEmpty(NLCDC) ? NLCDC : "0");
		            if (indexArrUni1NLCDC > 0)
		                UNI = (idioma == 1 ? "Y " : "") + ARRUNI_1[indexArrUni1NLCDC];

		            var output2 = NL30550_LOOP(NLSTR, RUB, X, NLLET, CEN, DEC, UNI, SWMILL, ref idioma);
                    NLLET = output2.NLLET;
		        }
		    }

		    // A slash in MONEDA splits it in two: with "DOLARES/USD", the words are followed by
		    // "DOLARES 56/100 USD". Without a slash, the whole of MONEDA goes before the cents and
		    // nothing follows them.
		    NLI = Strings.InStr(MONEDA, "/", CompareMethod.Text);
		    string MONPLU;
		    string MONSING;
		    if (NLI > 0)
		    {
		        MONSING = Strings.Left(MONEDA, NLI - 1) + " ";
		        MONPLU = " " + Strings.Mid(MONEDA, NLI + 1);
		    }
		    else
		    {
		        MONSING = MONEDA + " ";
		        MONPLU = "";
		    }

		    // Empty MONEDA falls back to the singular/plural parameters, using the singular only
		    // when the integer part is exactly 1; this branch always appends the M.N. suffix.
		    if (Strings.Len(MONEDA).Equals(0))
		    {
				if (SWENT0.Equals(1))
					NLLET = NLLET + strMonedaSingular + " " + NLCENT + "/100 M.N.";
				else
					NLLET = NLLET + strMonedaPlural + " " + NLCENT + "/100 M.N.";
		    }
		    else
				NLLET = NLLET + MONSING + NLCENT + "/100" + MONPLU;

		    return NLLET;
		}

		/// <summary>
		/// Picks the scale word from the group index and drops its plural for a group of exactly
		/// "001" in the millions or billones slot. Returns the text with CEN, DEC, UNI and that
		/// word appended; the caller keeps only NLLET from the anonymous result.
		/// </summary>
		private static dynamic NL30550_LOOP(int NLI, string RUB, string NLCDU, string NLLET, string CEN, string DEC, string UNI, int SWMILL, ref int idioma)
		{
		    if (NLI.Equals(2) || NLI.Equals(4))
                RUB = idioma == 1 ? "MIL " : "THOUSAND ";
            else if (NLI.Equals(3))
                RUB = idioma == 1 ? "MILLONES " : "MILLIONS ";
            else if (NLI.Equals(1))
                RUB = idioma == 1 ? "BILLONES " : "BILLIONS ";
            else RUB = "";

		    // Spanish keeps the first six letters (MILLONES to MILLON, BILLONES to BILLON), while
		    // English drops the trailing "S " (MILLIONS to MILLION). Thousands groups keep MIL, so
		    // 1234 reads UN MIL DOSCIENTOS TREINTA Y CUATRO.
		    if (NLCDU.Equals("001"))
		        if (NLI.Equals(3) || NLI.Equals(1))
		            RUB = idioma == 1 ? Strings.Left(RUB, 6) + " " : Strings.Left(RUB, Strings.Len(RUB) - 2) + " ";
		    NLLET = NLLET + CEN + DEC + UNI + RUB;

		    if (NLI.Equals(2))
		        SWMILL = 1;

		    return new {NLLET = NLLET, RUB = RUB, SWMILL = SWMILL};
		}

		/// <summary>
		/// Returns number copies of character; a count of zero or less gives an empty string.
		/// </summary>
		private static string RepeatCharacter(int number, string character)
		{
			var retVal = string.Empty;
			for (int i = 1; i <= number; i++)
			{
				retVal += character;
			}
			return retVal;
		}
	}
}
