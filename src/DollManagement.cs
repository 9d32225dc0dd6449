/*
 * Reads an XML text asset at Start into a two-level lookup from doll name to material name to a
 * texture path, then serves Texture2D loads from Resources under "Textures/" through that lookup
 * and can unload a material's main texture.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DollManagement : MonoBehaviour
{
	public TextAsset xmlMaterials;

	/// <summary>
	/// Outer key is a child element name of the first DOLL element; inner map goes from that
	/// child's element names to their inner text, used as a texture path.
	/// </summary>
	private Dictionary<string, IDictionary<string, string>> Dict_Dolls;
	
	// Use this for initialization
	void Start ()
	{		
		XmlRead();
	}
	
	private void XmlRead(){

		Dict_Dolls = new Dictionary<string, IDictionary<string, string>>();
		System.Xml.XmlDocument xmlDoc = null;				
		System.Xml.XmlNodeList xmlNodeList = null;
		
		try{				
			xmlDoc = new System.Xml.XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(xmlMaterials.text);
			xmlNodeList = xmlDoc.GetElementsByTagName("DOLL");

			// Only the first DOLL element is read. A repeated element name makes Add throw, which
			// ends parsing and leaves only the entries read so far.
			foreach (System.Xml.XmlNode child in xmlNodeList[0].ChildNodes) {
				Dict_Dolls.Add(child.Name, new Dictionary<string, string>());
				foreach(System.Xml.XmlNode ch in child.ChildNodes) {
					Dict_Dolls[child.Name].Add(ch.Name, ch.InnerText);
				}
			}
			
		}catch(System.Exception ex){
			Debug.Log("Error al leer los materiales xml: " + ex.Message);					
		}
	}

	public Texture2D getTexture(string Name, string material)
	{
		try{
			// An unknown doll or material throws KeyNotFoundException, which is logged before
			// returning null; a path that loads nothing also yields null.
			return Resources.Load("Textures/" + Dict_Dolls[Name][material]) as Texture2D;
		}catch(System.Exception ex){
			Debug.LogError("Error al cargar la textura de " + Name + " para material " + material + ": " + ex.Message);
			return null;
		}
	}

	public void freeMaterial(Material material)
	{
		Resources.UnloadAsset(material.GetTexture("_MainTex"));
	}

	public void freeDoll(Doll doll){

	}

	public void reloadDoll(Doll doll){

	}
}
