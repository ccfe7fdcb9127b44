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

	public ClientOrder(Product product){
        this.Product = product;
        IsActual = true;
    }
}
