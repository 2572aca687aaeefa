namespace VelleLio.Silverlight.Controls.Servicios
{
    public class ValidarRFC
    {
        public ValidarRFC()
        {
        }

        /// <summary>
        /// Realiza la Validacion de la Longitud del Código de RFC cuando es capturado
        /// </summary>
        /// <returns></returns>
        public bool Validar(string RFC)
        {
            bool IsValido = true;

            // Only lengths 12 and 13 pass; empty strings and every other length fail. A null RFC
            // throws.
            switch (RFC.Length)
            {
                case 13:
                    break;
                case 12:
                    break;
                default:
                    IsValido = false;
                    break;
            }
                    return IsValido;
        }
    }
}
