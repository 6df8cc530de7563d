/*
 * Exposes one shared static Exception field, LastError, and nothing else.
 */
namespace ToxicWeb
{
    using System;
    using System.Data.SqlClient;
 
    public class Utilities
    {
        public Utilities()
        {
        }
      
        public static Exception LastError;
    }
}
