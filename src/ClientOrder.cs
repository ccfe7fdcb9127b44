using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class ClientOrder{
	public Product Product;
    /// <summary>
    /// Not serialized. Every order starts as current when constructed.
    /// </summary>
    [JsonIgnore]
    public bool IsActual;
    /// <summary>
    /// Not serialized. The upgrade's extra cost of the product that was served for this order.
    /// </summary>
    [JsonIgnore]
    public int AdditionalCost;

	public ClientOrder(Product product){
        this.Product = product;
        IsActual = true;
    }
}
