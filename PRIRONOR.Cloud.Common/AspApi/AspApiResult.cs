/*
 * Result carries the outcome of one API call: a CloudResult code with its name, optional detail
 * text, a payload, two counters and exception info. It is rendered as JSON or XML. Handlers set
 * the outcome through the SetResult family. The parameter helpers read the required keys for the
 * current fcn and client from an IParamSource, and record MissingParam with the key name when one
 * is absent. ToJson strips the serializer's type hints for the registered payload types, while
 * ToXml wraps JsonUtil output in a CDATA element.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using PRIRONOR.Cloud.Common.DB;
using static PRIRONOR.Cloud.Common.DB.ApiDefs;

namespace PRIRONOR.Cloud.Common.AspApi
{
    /// <summary>
    /// Data-contract snapshot of an exception, which ToXml serializes in place of the Result when
    /// its own serialization throws.
    /// </summary>
    [DataContract]
    public class SerializedException
    {
        [DataMember]
        public string ExType;
        [DataMember]
        public string Message;
        [DataMember]
        public string Detail;

        /// <summary>
        /// ExType keeps only the short type name, while Detail comes from ToString and so includes
        /// the message and stack trace.
        /// </summary>
        internal SerializedException( Exception ex )
        {
            ExType = ex.GetType().Name;
            Message = ex.Message;
            Detail = ex.ToString();
        }
    }

    // Every payload subclass assigned to data must be listed here, or DataContractJsonSerializer
    // rejects it and ToJson falls into its catch; the same list drives the type-hint removal in
    // ToJson.
    [KnownType( typeof( BasicResultData.Base ) )]
    [KnownType( typeof( BasicResultData.Text ) )]
    [KnownType( typeof( BasicResultData.Int ) )]

    // address book
    [KnownType( typeof( BasicResultData.UserInfo ) )]
    [KnownType( typeof( BasicResultData.AccountInfo ) )]
    [KnownType( typeof( BasicResultData.AccountInfoFull ) )]
    [KnownType( typeof( BasicResultData.UserAccountInfo ) )]
    [KnownType( typeof( BasicResultData.UserAccountContactInfo ) )]
    [KnownType( typeof( BasicResultData.UserContactInfo ) )]
    [KnownType( typeof( BasicResultData.AccountUsersInfo ) )]
    [KnownType( typeof( BasicResultData.BillingInfo ) )]
    [KnownType( typeof( BasicResultData.ContactInfo ) )]

    // loggers
    [KnownType( typeof( BasicResultData.UnitTypeGroupList ) )]
    [KnownType( typeof( BasicResultData.LoggerList ) )]
    [KnownType( typeof( BasicResultData.LoggerDataList ) )]
    [KnownType( typeof( BasicResultData.LoggerGroup ) )]
    [KnownType( typeof( BasicResultData.LoggerGroupList ) )]
    [KnownType( typeof( BasicResultData.LoggerGroupAlarm ) )]
    [KnownType( typeof( BasicResultData.LoggerGroupAlarmContact ) )]
    [KnownType( typeof( BasicResultData.LoggerInfo ) )]
    [KnownType( typeof( BasicResultData.LoggerMissingReading ) )]
    [KnownType( typeof( BasicResultData.LoggerMissingReadings ) )]
    [KnownType( typeof( BasicResultData.LoggerReadingCount ) )]
    [KnownType( typeof( BasicResultData.LoggerReadingDownload ) )]
    [KnownType( typeof( BasicResultData.LoggerReadingDownloadCheck ) )]
    [KnownType( typeof( BasicResultData.OneLoggerSummary ) )]
    [KnownType( typeof( BasicResultData.LoggerSummary ) )]
    [KnownType( typeof( BasicResultData.LoggerReadingHistory ) )]

    // relays
    [KnownType( typeof( BasicResultData.ClaimedRelayList ) )]
    [KnownType( typeof( BasicResultData.RelayInfo ) )]
    [KnownType( typeof( BasicResultData.RelayLog ) )]
    [KnownType( typeof( BasicResultData.RelayTestList ) )]
    [KnownType( typeof( BasicResultData.RelayTestAction ) )]
    [KnownType( typeof( BasicResultData.RelayTestActionResult ) )]
    [KnownType( typeof( BasicResultData.RelayTestActionType ) )]
    [KnownType( typeof( BasicResultData.RelayTest ) )]
    [KnownType( typeof( BasicResultData.RelayTestRun ) )]
    [KnownType( typeof( BasicResultData.RelayTestRunList ) )]

    // alarms
    [KnownType( typeof( BasicResultData.AlarmContact ) )]
    [KnownType( typeof( BasicResultData.AlarmContactList ) )]
    [KnownType( typeof( BasicResultData.AlarmDef ) )]
    [KnownType( typeof( BasicResultData.AlarmDefList ) )]
    [KnownType( typeof( BasicResultData.LoggerAlarm ) )]
    [KnownType( typeof( BasicResultData.LoggerAlarmList ) )]

    [DataContract]
    public class Result
    {
        #region members
        // Private yet serialized; the constructor stores it with a "d:" prefix, and nothing else
        // in this class reads it.
        [DataMember]
        private string sm;

        [DataMember]
        public string fcnName;
        [DataMember]
        public BasicResultData.Base data;

        [DataMember]
        public int dbms;
        [DataMember]
        public int totms;

        // Not serialized; ToJson writes its name into fcnName, and GetRequiredParams and GetParams
        // choose their required keys from it, so set it before calling them.
        public Fcns fcn;

        // SetResult keeps apirsltName in step, but GetRequiredParam writes this directly, which is
        // why ToJson and ToXml recompute the name before serializing.
        [DataMember]
        public CloudResult apirslt { get; private set; }
        [DataMember]
        public string apirsltName { get; private set; }
        [DataMember]
        public string detail = "";

        [DataMember]
        public ExceptionInfo ei { get; private set; }

        public DbAuth.Clients client { get; private set; }
        #endregion

        public Result( DbAuth.Clients client, string sm )
        {
            this.client = client;
            apirslt = CloudResult.Unknown;
            apirsltName = null;
            this.sm = "d:" + sm;
            data = null;
            ei = null;
        }

        public void SetResult( CloudResult rslt )
        {
            lock( this )
            {
                apirslt = rslt;
                apirsltName = rslt.ToString();
            }
        }
        public void SetResult( CloudResult rslt, string detail )
        {
            SetResult( rslt );
            this.detail = detail;
        }

        public void SetResultSuccess()
        {
            SetResult( CloudResult.Success );
        }

        public void SetResultSuccess( BasicResultData.Base data )
        {
            SetResultSuccess();
            this.data = data;
        }

        // Unlike SetExceptionInfo, this also sets the code to Exception; loc is passed to
        // ExceptionInfo unchanged.
        public void SetResultException( Exception ex, string loc )
        {
            SetResult( CloudResult.Exception );
            ei = new ExceptionInfo( ex, loc );
        }

        // A key counts as missing when SafeValue yields null or empty text; then the code becomes
        // MissingParam, detail holds the key name and MTCSDebug.Break runs, and the method returns
        // true only for a non-empty value.
        public bool GetRequiredParam( IParamSource ps, string key, out string val )
        {
            val = ps.SafeValue( key );
            if( val.IsNullOrEmpty() )
            {
                apirslt = CloudResult.MissingParam;
                detail = key;
                MTCSDebug.Break();
            }
            return !val.IsNullOrEmpty();
        }

        // Stops at the first missing key: for required keys A and B with B absent, kvd holds only
        // A, detail is "B" and the result is false.
        public bool GetRequiredParams( IParamSource ps, DbAuth.Clients client, out KeyValDictionary kvd )
        {
            kvd = new KeyValDictionary();
            Keys[] keys = RequiredKeys.GetCommonPlusClientKeys( fcn, client );
            foreach( Keys k in keys )
            {
                string val;
                if( !GetRequiredParam( ps, k.ToString(), out val ) )
                {
                    return false;
                }
                kvd[ k ] = val;
            }
            return true;
        }

        // The first pass fails on any missing required key. The second copies every incoming key
        // whose name parses as a Keys member into kvd, required or not. Unknown names are logged
        // but never fail the call, and "_seq" is skipped without logging.
        public bool GetParams( IParamSource ps, DbAuth.Clients client, ServerLog log, out KeyValDictionary kvd )
        {
            kvd = new KeyValDictionary();
            Keys[] keys = RequiredKeys.GetCommonPlusClientKeys( fcn, client );
            foreach( Keys rk in keys )
            {
                string rv;
                if( !GetRequiredParam( ps, rk.ToString(), out rv ) )
                {
                    return false;
                }
            }
            for( int i = 0; i < ps.AllKeys.Length; i++ )
            {
                string key = ps.AllKeys[ i ];
                if( key == "_seq" ) continue;

                Keys k;
                // Enum.TryParse is case-sensitive here and also accepts numeric text, so a key
                // such as "2" maps to whichever Keys member has that value.
                if( Enum.TryParse<Keys>( key, out k ) )
                {
                    // required?
                    if( keys.Contains( k ) )
                    {
                        string val;
                        if( !GetRequiredParam( ps, key.ToString(), out val ) )
                        {
                            return false;
                        }
                    }

                    // store
                    kvd[ k ] = ps.Value( key );
                }
                else
                {
                    // log an unknown parameter - do not fail
                    Exception e = new ArgumentException();
                    // The exception is only logged, never thrown; the offending key name travels
                    // in its Data under "InvalidParam".
                    e.Data.Add( "InvalidParam", key );
                    log.Append( e );
                }
            }
            return true;
        }

        // Records exception details without touching apirslt, unlike SetResultException.
        public void SetExceptionInfo( Exception ex, string loc )
        {
            ei = new ExceptionInfo( ex, loc );
        }
        public void SetExceptionInfo( ExceptionInfo ei )
        {
            this.ei = ei;
        }
        
        // formatted output
        public string ToJson()
        {
            // Both names are refreshed first, since apirslt may have been changed without
            // SetResult and fcnName is filled here from fcn.
            apirsltName = apirslt.ToString();
            fcnName = fcn.ToString();

            string s = "{}";
            try
            {
                using( var ms = new MemoryStream() )
                {
                    var ser = new DataContractJsonSerializer( GetType() );
                    ser.WriteObject( ms, this );
                    ms.Position = 0;
                    var sr = new StreamReader( ms );
                    s = sr.ReadToEnd();

                    // change __type data typename value from verbose to Type.Name, remove namespace indicator
                    foreach( Attribute a in Attribute.GetCustomAttributes( GetType() ) )
                    {
                        // Builds the exact hint the serializer writes for a nested known type,
                        // "__type":"Outer.Inner:#Namespace", with its trailing comma, and removes
                        // it. The outer name comes from ReflectedType, so the pattern assumes the
                        // type is nested.
                        if( a is KnownTypeAttribute )
                        {
                            var kta = (KnownTypeAttribute)a;
                            string from = @"""__type"":""" + kta.Type.ReflectedType.Name + "." + kta.Type.Name + ":#" +
                                          kta.Type.Namespace + @""",";
                            s = s.Replace( from, "" );
                        }
                    }

                }
            }
            catch( Exception e )
            {
                // On any failure the caller still gets an object, with the error text under an
                // "exception" key, instead of an exception.
                MTCSDebug.Break();
                s = @"{""exception"":""Is the type registered with namespace PRIRONOR.Cloud.Basic.WebApp.AspApi e.g. - [KnownType(typeof(BasicResultData.TypeInQuestion))]?  " + e.ToString() + @"""}";
            }
            return s;
        }

        public string ToXml()
        {
            // fcnName is not refreshed here, so it keeps whatever ToJson or a caller last set.
            apirsltName = apirslt.ToString();

            string s = "<UnknownDbError />";
            try
            {
                s = _xmlify( this );
            }
            catch( Exception e )
            {
                MTCSDebug.Break();

                // The fallback wraps the exception snapshot the same way, in an element named
                // SerializedException.
                var ex = new SerializedException( e );
                s = _xmlify( ex );
            }
            return s;
        }

        // Wraps text in a CDATA section inside the named element: tag "Result" and text {"a":1}
        // give <Result><![CDATA[{"a":1}]]></Result>.
        private string _xml( string tag, string text )
        {
            return @"<" + tag + "><![CDATA[" + text + @"]]></" + tag + ">";
        }

        // The element is named after the object's runtime type; if JsonUtil throws, the element
        // holds the error text, so this returns markup rather than throwing.
        private string _xmlify( object o )
        {
            string s = "";
            try
            {
                var json = JsonUtil.Serialize( o );
                s = _xml( o.GetType().Name, json );
            }
            catch( Exception e )
            {
                s = _xml( o.GetType().Name, @"Is the type registered with PRIRONOR.Cloud.Common.DB e.g. - [KnownType(typeof(TypeInQuestion))]?  " + e.ToString() );
            }
            return s;
        }

        public void Log( ServerLog log )
        {
            // Writes the code name with its numeric value in brackets, then a second line only
            // when detail is non-empty.
            log.Append( "=> " + apirslt.ToString() + " (" + ( (int)apirslt ).ToString() + ")", true );
            if( !detail.IsNullOrEmpty() )
            {
                log.Append( "=> " + detail, true );
            }
        }
    }
}
