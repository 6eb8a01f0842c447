using Ralvorix.EF.Toolkit;

namespace PrineMex.IDL.Features;

/// <summary>The Windows features installed on an asset (tblFeature with tblFeatureUni).</summary>
public interface IFeatureRepository
{
    IEnumerable<Feature> GetByAssetIdAndFeatureName(int assetId, string featureName, IDbContext context);
}

public class Feature
{
    public int AssetId { get; set; }

    public string FeatureName { get; set; }
}
