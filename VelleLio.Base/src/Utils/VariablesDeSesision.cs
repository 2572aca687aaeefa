/*
 * Two small holders whose ToString reports a value read from a View.SessionManager: the current
 * database in one and the connection string in the other.
 */
using VelleLio.Base.View;

namespace VelleLio.Base.Utils
{
    public class SessionStateCurrentDataBase
    {
        /// <summary>
        /// Created once per instance, so every ToString call on the same object reads through the
        /// same manager.
        /// </summary>
        private VelleLio.Base.View.SessionManager sm = new VelleLio.Base.View.SessionManager();
        private string _sf;
        public string sf
        {
            get
            {
                return _sf;
            }
            set
            {
                _sf = value;
            }
        }
        public override string ToString()
        {
            return sm.currentDataBase.ToString();

        }
    }

    public class SessionStateCadenaConexion
    {
        private string _conn;
        public string conn
        {
            get { return _conn; }
            set { _conn = value; }
        }

        public override string ToString()
        {
            // A new manager is created on every ToString call here, unlike the field kept by
            // SessionStateCurrentDataBase.
            VelleLio.Base.View.SessionManager sm = new View.SessionManager();
            return sm.cadenaConexion.ToString();

        }
    }
}
