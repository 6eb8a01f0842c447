/*
 * Sends SNMPv3 requests to one IPv4 or IPv6 host over UDP and turns the response bindings into a
 * dictionary keyed by OID. The constructor stores the user, passwords, digest, privacy protocol
 * and context. Each request builds fresh security parameters from them, runs engine discovery,
 * then sends the PDU on a new UdpTarget. Get interprets the answer: exceptions, reports and error
 * statuses above 1 yield an empty dictionary, a too-big answer is split or retried, and otherwise
 * the bindings are parsed. Valid checks the settings by running discovery alone, and rejects MD5
 * when the process allows only FIPS algorithms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using PrineMex.Domain;
using PrineMex.Logging;
using PrineMex.Utilities.SNMP;
using SnmpSharpNet;
using Oid = SnmpSharpNet.Oid;

/// <summary>
/// Represents an snmp v3 provider
/// </summary>
internal sealed class SnmpV3Provider : SnmpProvider

{
    /// <summary>
    /// Parsed once in the constructor; every discovery and request goes to this address.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IPAddress host;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string securityName;

    /// <summary>
    /// Kept in plain text because each request copies it into new security parameters; the
    /// constructor's log shows it only in masked form.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string authpassword;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string privacypassword;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly AuthenticationDigests authDigest;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly PrivacyProtocols privacyProtocol;

    /// <summary>
    /// When blank, the VLAN modifier passed to Get decides the context name instead; see
    /// SetSecureAgentParameters.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string context;

    /// <summary>
    /// Initializes a new instance of the <see cref="SnmpV3Provider" /> class.
    /// </summary>
    /// <param name="host">The host.</param>
    /// <param name="user">The user.</param>
    /// <param name="aPassword">The password.</param>
    /// <param name="pPassword">The privacy password.</param>
    /// <param name="cont">The context name.</param>
    /// <param name="timeout">The timeout.</param>
    public SnmpV3Provider(string host, string user, string aPassword, string pPassword, string cont, int timeout = 4 * 1000
        , AuthenticationDigests authDigest = AuthenticationDigests.None
        , PrivacyProtocols privacyProtocol = PrivacyProtocols.None)
        : base(timeout)
    {
        // The user name is stored in securityName and later used as the SNMPv3 security name.
        securityName = user;
        authpassword = aPassword;
        privacypassword = pPassword;
        context = cont;
        // IPAddress.Parse accepts only numeric IPv4 or IPv6 text and throws FormatException
        // otherwise, so passing a host name makes construction fail.
        this.host = IPAddress.Parse(host);
        this.privacyProtocol = privacyProtocol;
        this.authDigest = authDigest;
        context = cont;

        // Both passwords pass through Mask, so the log shows only their length; the other settings
        // appear as given.
        PrineMex.Logging.Logger.LogSection(PrineMex.Logging.LogSection.ScanningSnmpv3Configuration,
             PrineMex.Logging.LogLevel.Max, $"Scanning SNMPv3 for {host} creating V3 provider with user={user}, "
            + $"privacypassword={Mask(pPassword)}, authpass={Mask(aPassword)}, "
            + $"privacyprotocol={privacyProtocol}, authdigest={authDigest}, context={context}");
    }
    /// <summary>
    /// Gets the SNMP version.
    /// </summary>
    public override SnmpVersion Version => SnmpVersion.Ver3;

    private static string Mask(string password)
    {
        // Null or whitespace gives an empty string; otherwise it gives one asterisk per character,
        // so "secret" is logged as "******".
        return string.IsNullOrWhiteSpace(password) ? string.Empty : new string('*', password.Length);
    }

    /// <summary>
    /// Copies the stored credentials into sap and chooses the context name; it keeps no state of
    /// its own, so it can be run again on the same object.
    /// </summary>
    private void SetSecureAgentParameters(SecureAgentParameters sap, string vlanCommunityModifier)
    {
        if (!string.IsNullOrWhiteSpace(vlanCommunityModifier))
        {
            vlanCommunityModifier = "vlan-" + vlanCommunityModifier;
        }
        sap.SecurityName.Set(securityName);
        sap.Authentication = authDigest;
        sap.AuthenticationSecret.Set(authpassword);
        sap.Privacy = privacyProtocol;
        sap.PrivacySecret.Set(privacypassword);
        // A configured context always wins. With a blank context and modifier "10", the context
        // becomes "vlan-10"; when both are blank, the blank modifier itself is set.
        sap.ContextName.Set(string.IsNullOrWhiteSpace(context) ? vlanCommunityModifier : context);
    }

    /// <summary>
    /// Gets the OID with the specified request.
    /// </summary>
    /// <param name="request">The request.</param>
    /// <param name="vlanCommunityModifier">The vlan used as context when no context is configured.</param>
    /// <returns>
    /// A list of variable bindings (possibly empty)
    /// </returns>
    public override Dictionary<Oid, AsnType> Get(Pdu request, string vlanCommunityModifier = "")
    {
        SnmpV3Packet result;
        // Any exception from the network or packet handling is logged with the first requested
        // binding and turned into an empty result, so callers never see it.
        try
        {
            result = PerformSnmpRequest(request, vlanCommunityModifier);
        }
        catch (Exception ex)
        {
            Logger.LogSection(LogSection.SnmpDeviceResponse, LogLevel.Max, ex, $"Error getting {request.VbList.FirstOrDefault()} from SNMPv3 on {host}");
            return new Dictionary<Oid, AsnType>();
        }

        if (result == null)
        {
            return new Dictionary<Oid, AsnType>();
        }
        // A report PDU carries the agent's own error instead of data; it is translated to text
        // plus a readable hint for the log, and no bindings are returned.
        if (result.Pdu.Type == PduType.Report)
        {
            string errorString = SNMPV3ReportError.TranslateError(result);
            string recoveryKey = SnmpV3ErrorTranslator.MakeErrorHumanReadable(errorString);
            Logger.LogSection(LogSection.SnmpDeviceResponse, 
                LogLevel.Max, 
                $"Received report while getting {request.VbList.FirstOrDefault()} from SNMPv3 on {host}: {errorString}. {Environment.NewLine} {recoveryKey}");
            return new Dictionary<Oid, AsnType>();
        }

        int errorStatus = result.Pdu.ErrorStatus;
        // Statuses above 1 are final: the failing binding is looked up only for the log, and
        // nothing is returned, not even bindings that may have succeeded.
        if (errorStatus > 1)
        {
            // ErrorIndex is 1-based (0 names no binding); VbList is 0-based.
            var failedVb = result.Pdu.ErrorIndex > 0 && result.Pdu.ErrorIndex <= result.Pdu.VbList.Count ? result.Pdu.VbList[result.Pdu.ErrorIndex - 1] : null;
            var message =
                $"SNMP target {this.host} has returned error code {SnmpError.ErrorMessage(result.Pdu.ErrorStatus)} on index {result.Pdu.ErrorIndex}: oid {(failedVb != null ? failedVb.ToString() : string.Empty)}";
            Logger.LogSection(LogSection.SnmpDeviceResponse, LogLevel.Max, message);

            // empty placeholder return
            return new Dictionary<Oid, AsnType>();
        }

        // Status 1 is the too-big case. How it is retried depends on the request type; any other
        // type falls through to parsing the response as it came back.
        if (errorStatus == 1)
        {
            // too big, look at the type of the pdu
            switch (request.Type)
            {
                case PduType.Get:
                    // we must split the request into smaller parts
                    return HandleLargePdus(request, vlanCommunityModifier);

                case PduType.GetBulk:
                {
                    // retry as a get-next
                    request.Type = PduType.GetNext;
                    // The request object itself is switched to GetNext before the recursive call,
                    // so the caller's Pdu stays GetNext afterwards. If that answer is too big as
                    // well, it falls through to parsing.
                    return Get(request, vlanCommunityModifier);
                }
            }
        }

        // return data
        return ParseVarBind(result.Pdu.VbList);
    }

    /// <summary>
    /// Splits a too-big Get into one request per OID and merges what comes back. Example: three
    /// OIDs become three single-OID Gets; one that is still too big on its own reaches the count ==
    /// 1 branch here and adds nothing, while the other two are merged.
    /// </summary>
    private Dictionary<Oid, AsnType> HandleLargePdus(Pdu request, string vlanCommunityModifier)
    {
        int count = request.VbList.Count;
        if (count <= 1)
        {
            if (count == 1)
            {
                PrineMex.Logging.Logger.LogSection(PrineMex.Logging.LogSection.SnmpDeviceResponse,
                    PrineMex.Logging.LogLevel.Max,
                    $"SNMP result on target {this.host} too big for {request.VbList.FirstOrDefault()}.");
                // one OID is too big remove it from the request
                return new Dictionary<Oid, AsnType>();
            }
        }
        else if (request.Type == PduType.Get)
        {
            PrineMex.Logging.Logger.LogSection(PrineMex.Logging.LogSection.SnmpDeviceResponse,
                PrineMex.Logging.LogLevel.Max,
                $"SNMP result on target {this.host} too big, splitting the query.");

            // more than one oid is part of the query, send multiple requests with each one oid
            Dictionary<Oid, AsnType> dictionary = new Dictionary<Oid, AsnType>();
            foreach (Vb vb in request.VbList)
            {
                Pdu pdu = new FixedPdu(new VbCollection()
                {
                    vb
                });
                Dictionary<Oid, AsnType> dictionary2;
                dictionary2 = Get(pdu, vlanCommunityModifier);

                if (dictionary2 != null && dictionary2.Count != 0)
                {
                    // Later results overwrite earlier ones for the same key, so an OID requested
                    // twice keeps the value from its last request.
                    foreach (KeyValuePair<Oid, AsnType> keyValuePair in dictionary2)
                        dictionary[keyValuePair.Key] = keyValuePair.Value;
                }
            }
            return dictionary;
        }
        // Reached when the binding list is empty, and also when it holds several bindings but the
        // type is not Get.
        PrineMex.Logging.Logger.LogSection(PrineMex.Logging.LogSection.SnmpDeviceResponse,
            PrineMex.Logging.LogLevel.Max,
            $"SNMP result on target {this.host} too big for empty PDU.");

        // return empty dictionary on error
        return new Dictionary<Oid, AsnType>();
    }

    /// <summary>
    /// Opens a new UDP target on each call and disposes it when done, so no socket is shared
    /// between requests.
    /// </summary>
    private SnmpV3Packet PerformSnmpRequest(Pdu pdu, string vlanCommunityModifier)
    {
        using (UdpTarget udpTarget = new UdpTarget(host))
        {
            udpTarget.Timeout = Timeout;
            var sap = new SecureAgentParameters();
            this.SetSecureAgentParameters(sap, vlanCommunityModifier);
            // The parameters are applied once before Discovery and once after it, so the request
            // goes out with the configured values even if Discovery changed any of them.
            udpTarget.Discovery(sap);
            this.SetSecureAgentParameters(sap, vlanCommunityModifier);
            Logger.LogSection(
                LogSection.SnmpDeviceResponse,
                LogLevel.Minimum,
                $"Performing an SNMP request. SNMP Version: {Version}, OID's: {string.Join(", ", pdu.VbList.Select(vb => vb.Oid.ToString()))}");
            var packet = (SnmpV3Packet)udpTarget.Request(pdu, sap);
            // If the response contains either of these two OIDs, the same PDU is sent once more
            // with the same parameters. That second answer is returned as it is, without a further
            // check.
            if (packet.Pdu.VbList.ContainsOid(new Oid("1.3.6.1.6.3.15.1.1.2.0")) ||
                packet.Pdu.VbList.ContainsOid(new Oid("1.3.6.1.6.3.15.1.1.3.0")))
            {
                return (SnmpV3Packet)udpTarget.Request(pdu, sap);
            }
            return packet;
        }
    }

    /// <summary>
    /// Keeps the first binding for each OID and skips later duplicates. NoSuchObject and
    /// NoSuchInstance become a null value, so callers still see the OID as a key, just without a
    /// value.
    /// </summary>
    private static Dictionary<Oid, AsnType> ParseVarBind(VbCollection vbs)
    {
        Dictionary<Oid, AsnType> dictionary = new Dictionary<Oid, AsnType>(vbs.Count);

        foreach (Vb vb in vbs)
        {
            if (!dictionary.ContainsKey(vb.Oid))
            {
                if (vb.Value is NoSuchObject || vb.Value is NoSuchInstance)
                {
                    dictionary.Add(vb.Oid, null);
                }
                else
                {
                    dictionary.Add(vb.Oid, vb.Value);
                }
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="SnmpProvider" /> is valid.
    /// </summary>
    /// <value>
    ///   <c>true</c> if valid; otherwise, <c>false</c>.
    /// </value>
    public override bool Valid
    {
        get
        {
            // Checked before any network traffic: with FIPS-only mode on, MD5 authentication is
            // rejected at once.
            if (CryptoConfig.AllowOnlyFipsAlgorithms && authDigest == AuthenticationDigests.MD5)
            {
                Logger.LogSection(
                    LogSection.SnmpDeviceResponse,
                    LogLevel.Min,
                    $"SNMPv3 authentication configuration: {authDigest} is invalid due to AllowOnlyFipsAlgorithms: {CryptoConfig.AllowOnlyFipsAlgorithms}. FIPS enabled on this server.");
                return false;
            }
            
            // Each read of this property does a network round trip limited by Timeout, and any
            // exception counts as invalid.
            try
            {
                var parameters = new SecureAgentParameters();
                // Discovery runs with an empty VLAN modifier, so only the configured context, if
                // there is one, is used.
                SetSecureAgentParameters(parameters, string.Empty);
                using (var target = new UdpTarget(host))
                {
                    target.Timeout = Timeout;
                    return target.Discovery(parameters);
                }
            }
            catch (Exception ex)
            {
                PrineMex.Logging.Logger.LogSection(PrineMex.Logging.LogSection.SnmpDeviceResponse,
                    PrineMex.Logging.LogLevel.Max,
                    ex,
                    $"Could not validate SNMPv3 on {host}");

                return false;
            }
        }
    }

    /// <summary>
    /// Gets the bulk.
    /// </summary>
    /// <param name="subtree">The subtree.</param>
    /// <param name="repetitions">The repetitions.</param>
    /// <returns>
    /// A list of variable bindings
    /// </returns>
    public override Dictionary<Oid, AsnType> GetBulk(string subtree, int repetitions = 20)
    {
        // Returns a new empty dictionary whatever subtree and repetitions are passed; no request
        // is sent.
        return new Dictionary<Oid, AsnType>();
    }
}
