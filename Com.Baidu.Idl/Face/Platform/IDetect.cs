using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetect']"
	[Register ("com/baidu/idl/face/platform/IDetect", "", "Com.Baidu.Idl.Face.Platform.IDetectInvoker")]
	public interface IDetect : global::Android.Runtime.IJavaObject, global::System.IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetect']/method[@name='detect' and count(parameter)=3 and parameter[1][@type='byte[]'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("detect", "([BII)Lcom/baidu/idl/face/platform/model/FaceModel;", "GetDetect_arrayBIIHandler:Com.Baidu.Idl.Face.Platform.IDetectInvoker, Baidu.FacePlatform.Droid")]
		global::Com.Baidu.Idl.Face.Platform.Model.FaceModel? Detect (byte[] p0, int p1, int p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetect']/method[@name='getBestFaceImage' and count(parameter)=0]"
		[Register ("getBestFaceImage", "()[I", "GetGetBestFaceImageHandler:Com.Baidu.Idl.Face.Platform.IDetectInvoker, Baidu.FacePlatform.Droid")]
		int[] GetBestFaceImage ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetect']/method[@name='reset' and count(parameter)=0]"
		[Register ("reset", "()V", "GetResetHandler:Com.Baidu.Idl.Face.Platform.IDetectInvoker, Baidu.FacePlatform.Droid")]
		void Reset ();

	}
}
