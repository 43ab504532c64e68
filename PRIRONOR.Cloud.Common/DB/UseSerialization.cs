/*
 * Data contracts that carry, for serialization, an object's type name alongside JSON text produced
 * elsewhere, and an exception's type name, message and full ToString text.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace PRIRONOR.Cloud.Common.DB {
    [DataContract]
    public class SerializedObject {
        [DataMember] public string objtype;
        [DataMember] public string json;

        internal SerializedObject(object o, string json) {
            // GetType().Name gives the short type name without its namespace, and o must not be
            // null.
            this.objtype = o.GetType().Name;
            this.json = json;
        }
    }


    [DataContract]
    public class SerializedException {
        [DataMember] public string ExType;
        [DataMember] public string Message;
        [DataMember] public string Detail;

        internal SerializedException(Exception ex) {
            this.ExType = ex.GetType().Name;
            this.Message = ex.Message;
            this.Detail = ex.ToString();
        }
    }
}
