/*
 * Lists media servers both as InstitutionMediaServer records and as plain URL strings.
 */
using Lanvania.Business.Model;
using Agatha.Common;

namespace Lanvania.Services.RequestsAndResponses
{
    public class ListInstitutionMediaServersResponse : Response
    {
        public InstitutionMediaServer[] MediaServers { get; set; }
        public string[] MediaServerUrls { get; set; }
    }
}
