using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILiveness']"
	[Register ("com/baidu/idl/face/platform/ILiveness", "", "Com.Baidu.Idl.Face.Platform.ILivenessInvoker")]
	public interface ILiveness : global::Android.Runtime.IJavaObject, global::System.IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILiveness']/method[@name='liveness' and count(parameter)=4 and parameter[1][@type='com.baidu.idl.face.platform.LivenessTypeEnum'] and parameter[2][@type='byte[]'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("liveness", "(Lcom/baidu/idl/face/platform/LivenessTypeEnum;[BII)Lcom/baidu/idl/face/platform/model/FaceModel;", "GetLiveness_Lcom_baidu_idl_face_platform_LivenessTypeEnum_arrayBIIHandler:Com.Baidu.Idl.Face.Platform.ILivenessInvoker, Baidu.FacePlatform.Droid")]
		global::Com.Baidu.Idl.Face.Platform.Model.FaceModel? Liveness (global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum? p0, byte[] p1, int p2, int p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILiveness']/method[@name='reset' and count(parameter)=0]"
		[Register ("reset", "()V", "GetResetHandler:Com.Baidu.Idl.Face.Platform.ILivenessInvoker, Baidu.FacePlatform.Droid")]
		void Reset ();

	}
}
