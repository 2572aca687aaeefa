/*
 * Holds the arithmetic behind a calculator: Resultado takes two operands and an operator symbol
 * and sends them to a matching private helper, while Porcentaje and CambiarSigno are called
 * directly. The helpers share no state, so calls can come in any order. Several helpers signal
 * failure with the value -987654321.0 instead of throwing, and division by zero gives 0.
 * CambiarSigno works on the display text rather than on a number, so a trailing decimal point
 * survives the sign change.
 */
namespace VelleLio.SuperCALCULADORA.Services
{
    class Operaciones
    {

        /// <summary>
        /// Metodo para Restar
        /// </summary>
        private static double Restar(double a, double b)
        {
            try
            {
                return a - b;
            }
            catch (System.Exception)
            {
                // -987654321.0 is the value this class uses to mark a failed result; callers must
                // check for it, since it is an ordinary double.
                return -987654321.0;
            }
        }

        /// <summary>
        /// Metodo para sumar
        /// </summary>
        private static double Sumar(double a, double b)
        {
            try
            {
                return a + b;
            }
            catch (System.Exception)
            {
                return -987654321.0;
            }
        }

        private static double Multiplicar(double a, double b)
        {
            try
            {
                return a * b;
            }
            catch (System.Exception)
            {
                return -987654321.0;
            }
        }
        private static double Dividir(double a, double b)
        {
            try
            {
            // A zero divisor gives 0, not the sentinel and not infinity, so 5 / 0 looks like a
            // valid result of 0.
            if (b != 0)
                return a / b;
            else
                return 0;
            }
            catch (System.Exception)
            {
                return 0;
            }
        }
        private static double Potencia(double a, double b)
        {
            try
            {
                return System.Math.Pow(a, b);
            }
            catch (System.Exception)
            {
                return 0;
            }
        }
        private static double UnoEntreX(double a)
        {
            try
            {
                // For a = 0 the sentinel comes back instead of infinity.
                if (a!=0)
                    return 1 / a;
                else
                return -987654321.0;
            }
            catch (System.Exception)
            {
                return -987654321.0;
            }
        }
        private static double RaizCuadrada(double a)
        {
            try
            {
                // A negative a gives NaN, because Math.Sqrt returns NaN rather than throwing.
                return System.Math.Sqrt(a);                
            }
            catch (System.Exception)
            {
                return -987654321.0;
            }
        }

        /// <summary>
        /// Metodo para Porcentaje
        /// </summary>
        public static double Porcentaje(double a, double b)
        {
            double resultado = 0;
            // Gives b percent of a, for example a = 200 and b = 15 gives 3000 / 100 = 30.
            resultado = (b*a)/100;
            return resultado;
        }

        /// <summary>
        /// Metodo para cambiar el signo
        /// </summary>
        public static string CambiarSigno(string a)
        {
            try
            {
                // The text "0." comes back unchanged.
                if (a != "0.")
                {
                    // The trailing point is added back after parsing, so "12." becomes "-12.".
                    if (a.Substring(a.Length - 1) == ".")
                    {
                        return (-double.Parse(a)).ToString()+".";
                    }
                    else
                    {
                        return (-double.Parse(a)).ToString();
                    }

                }
                else
                {
                    return a;
                }
            }
            catch (System.Exception)
            {
                // Parse failures end here, and so do null or empty input, because Substring(-1)
                // throws on an empty string.
                return "Error.";
            }
        }        

        /// <summary>
        /// Metodo par Realizar Operacion.
        /// </summary>
        public static double Resultado(double a, double b, string operador)
        { 

            double resultado = 0;
            // An operator that matches no case leaves the result at 0.
            switch (operador)
            {                
                case "+":
                    resultado = Operaciones.Sumar(a, b);
                    break;
                case "-":
                      resultado = Operaciones.Restar(a, b);
                    break;
                case "*":
                     resultado = Operaciones.Multiplicar(a, b);
                    break;
                case "/":
                    resultado = Operaciones.Dividir(a,b);
                    break;
                // The unary operators use only a and ignore b.
                case "¹⁄x":
                    resultado = Operaciones.UnoEntreX(a);
                    break;
                case "xⁿ":
                    resultado = Operaciones.Potencia(a, b);
                    break;
                case "√":
                    resultado = Operaciones.RaizCuadrada(a);
                    break;
            }
            return resultado;
        }        

    }
}
