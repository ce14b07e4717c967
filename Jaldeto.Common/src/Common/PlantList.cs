using System;
using System.Collections.Generic;

namespace Jaldeto.Common
{
    /// <summary>
    /// The plants of a data source by plant key.
    /// </summary>
    public class PlantListDictionary : Dictionary<Guid, PlantListItem>
    {
    }

    public class PlantListItem
    {
        public Guid PlantGuid { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
