/*
 * Holds one process-wide set of identity values for logging: the operating-system user, read from
 * the current Windows identity on first use and then cached, and an application user and
 * application id that callers set and that read back as "<unknown>" while unset or empty. The
 * private constructor leaves the static Current property as the only way to get an instance, so
 * all callers share the same values.
 */
using System;
using Obrotro.Framework.Services;

namespace Jaldeto.DataAccess
{
    public class LogConfig
    {
        
        private LogConfig() { }

        private string _OsUser;

        internal String OsUser
        {
            // The Windows identity is queried only on the first read; later reads return the
            // cached name even if the process identity changes.
            get
            {
                if (_OsUser == null)
                {
                    _OsUser = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                }
                return _OsUser;
            }
           
        }

        private const String UnknownUser = "<unknown>";
        private const String UnknownAppId = "<unknown>";
 

        #region AppUser
        private string _AppUser;

        public String AppUser
        {
            // Both null and the empty string fall back to "<unknown>", so setting "" reads back as
            // "<unknown>" even though the field holds "".
            get 
            {
                if (!String.IsNullOrEmpty(_AppUser))
                {
                    return _AppUser;
                }
                else
                {
                    return UnknownUser;
                }
            }
            set { _AppUser = value; }
        }

        #endregion

        #region AppID
        private string _AppID;

        public String AppID
        {
            // Same fallback as AppUser: a null or empty id reads back as "<unknown>".
            get 
            {
                if (!String.IsNullOrEmpty(_AppID))
                {
                    return _AppID;
                }
                else
                {
                    return UnknownAppId;
                }
            }
            set { _AppID = value; }
        }

        #endregion



        #region current

        static LogConfig _current;
        public static LogConfig Current
        {
            // Created on first access and reused afterwards, so values set through Current are
            // seen by every later caller of Current.
            get
            {
                if (_current == null)
                {
                    _current = new LogConfig();
                }
                return _current;
            }
        }

        #endregion

    }
}
