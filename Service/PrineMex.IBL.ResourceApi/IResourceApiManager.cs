using PrineMex.Domain.ResourceApi;

namespace PrineMex.IBL.ResourceApi;

public interface IResourceApiManager
{
    int? GetIdByResourceTypeIfResourceFileExist(ResourceType resourceType);

    ExternalResource GetResourceFileByResourceType(ResourceType resourceType);
}
