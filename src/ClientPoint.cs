/*
 * Groups a list of clients under an ID and a point type, and Simple is the only type.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ClientPoint {
	public enum Types{
		Simple
	}

    public Types Type;
    public int ID {get;private set;}
    public List<Client> Clients { get; private set; }

    public ClientPoint(Types type, int id, List<Client> clients){
        Type = type;
        ID = id;
        Clients = clients;
    }
}
