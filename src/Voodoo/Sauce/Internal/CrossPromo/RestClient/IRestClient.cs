/*
 * Contract to fetch game info and download, check retrieval, and cache videos.
 */
namespace Voodoo.Sauce.Internal.CrossPromo.RestClient
{
    interface IRestClient
    {
        void GetGameInfoAndDownload( );
        bool IsRetrieveInfo( );
        void BufferVideosInCache( );
    }
}
