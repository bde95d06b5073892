/*
 * Writes objects to XML files and reads them back with XmlSerializer, using the type argument T as
 * the serialized type.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System;




public static class UnityXMLSerializer {
	static Type[] extraSerializeTypes;

	/// <summary>
	/// Returns false only if the file exists and overWrite is false. In every other case,
	/// File.Create replaces the file.
	/// </summary>
	public static bool SerializeToXMLFile<T>(string writePath, object serializableObject, bool overWrite = true){
		if(File.Exists(writePath) && overWrite == false) return false;
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
		using (var stream = File.Create(writePath)){
            xmlSerializer.Serialize(stream, serializableObject);
		}
		return true;
	}
	public static T DeserializeFromXMLFile<T>(string readPath){
		// A missing file gives default(T), which is null for class types.
		if(!File.Exists(readPath)){return default(T);}
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
		FileStream reader = File.OpenRead(readPath);
		try{return (T)xmlSerializer.Deserialize(XmlReader.Create(reader));}
		finally{if(reader != null) reader.Dispose();}
	}
}
