/*
 * Base for the per-row change descriptions that SqlLogger turns into UPDATE log entries: it holds
 * the logger, through which subclasses reach the dataset and the oven-line lookup, and it requires
 * each subclass to supply an Entity key.
 */
using System.Data.SqlClient;
using Jaldeto.Common;
using Obrotro.Framework;

namespace Jaldeto.DataAccess.SqlServer.Logging
{
    internal abstract class LogInfoBase
    {
        #region Constants

        /// <summary>
        /// Longest value text, in characters, that subclasses put into a log message; longer old
        /// and new values are cut with LimitLength and an "..." marker.
        /// </summary>
        protected const int MsgMaxValueLength = 80;

        #endregion //Constants.

        //-------------------------------------------------------------------------
        // Member variables
        //-------------------------------------------------------------------------

        #region Member variables.

        protected SqlLogger _logger;

        #endregion //Member variables.

        //-------------------------------------------------------------------------
        // Abstracts
        //-------------------------------------------------------------------------

        #region Abstract properties

        abstract internal string Entity { get; }

        #endregion //Abstracts

        //-------------------------------------------------------------------------
        // Constructor
        //-------------------------------------------------------------------------

        #region Constructor.

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger">The current SqlLogger instance.</param>
        internal LogInfoBase(SqlLogger logger)
        {
            _logger = logger;
        }

        #endregion //Constructor.
   }
}
