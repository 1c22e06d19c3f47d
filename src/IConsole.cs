using System;
using DAO;


namespace DAO
{
    /// <summary>
    /// This is an interface for communicating with the servers.  
    /// </summary>
    public interface IConsole
    {

        /// <summary>
        /// This will return the credentials which will be used to authenticate the requests to the 
        /// server
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="error"></param>
        void getCredentials(out String userName, out String password, out String error);

        //registers an iDRAC with the console
        Boolean registerIDRAC(IDRAC idrac);

        //Check if this leaf console is reacheable.
        Boolean consoleEnabled();

    }
}
