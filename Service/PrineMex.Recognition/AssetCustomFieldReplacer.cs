using PrineMex.Domain;
using PrineMex.Domain.Scanning;
using PrineMex.Logging;
using PrineMex.Utilities;

namespace PrineMex.Recognition;

/// <summary>
/// Replaces one custom field (model, manufacturer, serial number) of a scanned asset with the
/// recognised value, under the overwrite rule of recognition: never a locked field, never with an
/// empty or equal value, and a filled field only when recognition wrote it before.
/// </summary>
public class AssetCustomFieldReplacer
{
    private readonly string _mac;
    private readonly IScanningAsset _device;
    private readonly bool? _locked;
    private readonly string _recognised;
    private readonly string _scanned;
    private readonly string _stored;
    private readonly Action<string> _setScanned;
    private readonly Action<string> _setStored;
    private readonly string _fieldName;
    private readonly AssetCustom _assetCustom;
    private readonly Func<bool> _updatedByRecognition;
    private readonly IDateTimeService _dateTimeService;

    public AssetCustomFieldReplacer(string mac, IScanningAsset device, bool? locked, string recognised, string scanned,
        string stored, Action<string> setScanned, Action<string> setStored, string fieldName, AssetCustom assetCustom,
        Func<bool> updatedByRecognition, IDateTimeService dateTimeService)
    {
        _mac = mac;
        _device = device;
        _locked = locked;
        _recognised = recognised;
        _scanned = scanned;
        _stored = stored;
        _setScanned = setScanned;
        _setStored = setStored;
        _fieldName = fieldName;
        _assetCustom = assetCustom;
        _updatedByRecognition = updatedByRecognition;
        _dateTimeService = dateTimeService;
    }

    /// <summary>True when the stored field was changed.</summary>
    public bool ReplaceWhenNeeded()
    {
        if (_locked == true || string.IsNullOrEmpty(_recognised))
        {
            return false;
        }

        if (string.IsNullOrEmpty(_scanned) || _updatedByRecognition())
        {
            _setScanned(_recognised);
        }

        if (_assetCustom == null || _recognised == (_stored ?? string.Empty) ||
            (!string.IsNullOrEmpty(_stored) && !_updatedByRecognition()))
        {
            return false;
        }

        _setStored(_recognised);
        _assetCustom.LastChanged = _dateTimeService.GetDatabaseDateTime();
        Logger.LogSection(LogSection.Recognition, LogLevel.Debug, _device,
            $"{_fieldName} of {_mac} set from recognition: {_recognised}");
        return true;
    }
}
