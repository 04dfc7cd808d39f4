/*
 * Forms a tree in which each node has a Key and a list of child nodes of the same type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GardaRen.ApiModels
{
    /// <summary>
    /// IsReference makes DataContractSerializer write a shared node once and refer to it elsewhere.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference = true)]
    public class ShipmentAddonInfo
    {
        [DataMember]
        public string Key { get; set; }
        [DataMember]
        public List<ShipmentAddonInfo> Values { get; set; } = new List<ShipmentAddonInfo>();
    }
}
