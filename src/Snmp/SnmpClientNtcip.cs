/*
 * Wraps the base SNMP client so that a null result from Get or GetNext is retried, up to four
 * calls in all, with no wait between them.
 */
using System;
using Braroro.Elvovia.TC.Libs.Abstractions.Lextm.SharpSnmpLib.SnmpClient;
using Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Config;
using System.Collections.Generic;


namespace Braroro.Elvovia.TC.Omnia.Ntcip1204Adapter.Snmp
{
    /// <inheritdoc cref="ISnmpLextmClientNtcip" />
    public class SnmpClientNtcip : SnmpClient.Lextm.SharpSnmpNet.SnmpClientLextm, ISnmpLextmClientNtcip
    {

        /// <inheritdoc cref="SnmpClient.Lextm.SharpSnmpNet.SnmpClientLextm.SnmpClientLextm(ISnmpClientLextmConfiguration)" />
        public SnmpClientNtcip(ISnmpClientLextmConfiguration clientConfig) :
            base(clientConfig ?? throw new ArgumentNullException(nameof(clientConfig)))
        {
        }

        /// <inheritdoc />
        public override Dictionary<string, object> Get()
        {
            // An empty but non-null dictionary ends the loop at once. Exceptions from base.Get are
            // not caught, so they end it too.
            var attempts = 0;
            Dictionary<string, object> result;
            do
            {
                result = base.Get();
                attempts++;
            } while (result == null && attempts < 4);

            return result;
        }
        
        /// <inheritdoc />
        public override Dictionary<string, object> GetNext()
        {
            // Same rule as Get: after the fourth null result, null is returned.
            var attempts = 0;
            Dictionary<string, object> result;
            do
            {
                result = base.GetNext();
                attempts++;
            } while (result == null && attempts < 4);

            return result;
        }
        
    }
}
