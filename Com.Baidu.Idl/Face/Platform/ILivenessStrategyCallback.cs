using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILivenessStrategyCallback']"
	[Register ("com/baidu/idl/face/platform/ILivenessStrategyCallback", "", "Com.Baidu.Idl.Face.Platform.ILivenessStrategyCallbackInvoker")]
	public interface ILivenessStrategyCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILivenessStrategyCallback']/method[@name='onLivenessCompletion' and count(parameter)=3]"
		[Register ("onLivenessCompletion", "(Lcom/baidu/idl/face/platform/FaceStatusEnum;Ljava/lang/String;Ljava/util/HashMap;)V", "GetOnLivenessCompletion_Lcom_baidu_idl_face_platform_FaceStatusEnum_Ljava_lang_String_Ljava_util_HashMap_Handler:Com.Baidu.Idl.Face.Platform.ILivenessStrategyCallbackInvoker, Baidu.FacePlatform.Droid")]
		void OnLivenessCompletion (global::Com.Baidu.Idl.Face.Platform.FaceStatusEnum? p0, string? p1, global::System.Collections.Generic.IDictionary<string, string>? p2);

	}
}
