/*
 * URL request whose constructor ignores the given URI.
 */
using UnityEngine;
using System;


namespace AldaRix.GameEngine
{
    public class URLRequest
    {
        public URLRequest(String uri)
        {

        }
    }
}
