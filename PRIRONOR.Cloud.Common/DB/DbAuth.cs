/*
 * DbAuth creates an encrypted token from a random string, a fixed marker and a client name, and
 * reads one back. A token is valid only when it decrypts to exactly three parts whose middle part
 * equals the marker.
 */
using System;

namespace PRIRONOR.Cloud.Common.DB
{
    public class DbAuth
    {
        public enum Clients { None = 0, Any = 1, Browser = 2, BasicApp = 3, DataServer = 4, FacilitiesUI = 5, FacilitiesApp = 6, MT4 = 7, PiRelay = 8, Titan = 9 };
        private static string AUTHKEY = "db_auth";

        public static string Create( Clients client )
        {
            return Cryptor.EncryptMulti( new string[] { Cryptor.Randstr(), AUTHKEY, client.ToString() } );
        }

        public bool IsValid { get; private set; }
        public Clients Client { get; private set; }

        public DbAuth( string authstr )
        {
            IsValid = false;
            Client = Clients.None;

            string[] v = Cryptor.DecryptMulti( authstr );

            if( 3 == v.Length )
            {
                // Client is still taken from the third part when the marker check fails, so test
                // IsValid before trusting Client.
                IsValid = AUTHKEY == v[ 1 ];
                Clients clnt;
                if( Enum.TryParse<Clients>( v[ 2 ], out clnt ) )
                {
                    Client = clnt;
                }
            }
        }
    }
}
