using UnityEngine;

namespace _Toolkit.Network
{
    /// <summary>
    /// Provides a set of handy functions for making HTTP requests
    /// </summary>
    public class NetworkServices
    {
        /// <summary>
        /// What connection type are we using
        /// </summary>
        private EConnectionType _connectionType;

        /// <summary>
        /// The base URL of the site we're going to call
        /// </summary>
        private string _baseURL;
        /// <summary>
        /// Creates the class with a known URL location
        /// </summary>
        /// <param name="baseURL">The base URL of the site we're going to call</param>
        /// <param name="connectionType"></param>
        public NetworkServices(string baseURL, EConnectionType connectionType)
        {
            _baseURL = baseURL;
            _connectionType = connectionType;
        }

    }
}
