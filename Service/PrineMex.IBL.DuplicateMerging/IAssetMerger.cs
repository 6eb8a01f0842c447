namespace PrineMex.IBL.DuplicateMerging;

public interface IAssetMerger
{
}
