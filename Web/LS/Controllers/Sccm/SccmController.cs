using LS.DAL;
using LS.Models.Sccm;

namespace LS.Controllers.Sccm
{
    public class SccmController
    {
        private readonly SccmRepository repository;

        public SccmController(SccmRepository repository)
        {
            this.repository = repository;
        }

        /// <summary>The asset's SCCM record, or null when SCCM does not know the asset.</summary>
        public SccmAsset GetSccmInfoByAssetId(int assetId)
        {
            return repository.GetByAssetId(assetId);
        }
    }
}
