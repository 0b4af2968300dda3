using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILivenessStrategy']"
	[Register ("com/baidu/idl/face/platform/ILivenessStrategy", "", "Com.Baidu.Idl.Face.Platform.ILivenessStrategyInvoker")]
	public interface ILivenessStrategy : global::Android.Runtime.IJavaObject, global::System.IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILivenessStrategy']/method[@name='getBestFaceImage' and count(parameter)=0]"
		string BestFaceImage {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILivenessStrategy']/method[@name='getBestFaceImage' and count(parameter)=0]"
			[Register ("getBestFaceImage", "()Ljava/lang/String;", "GetGetBestFaceImageHandler:Com.Baidu.Idl.Face.Platform.ILivenessStrategyInvoker, Baidu.FacePlatform.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILivenessStrategy']/method[@name='livenessStrategy' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("livenessStrategy", "([B)V", "GetLivenessStrategy_arrayBHandler:Com.Baidu.Idl.Face.Platform.ILivenessStrategyInvoker, Baidu.FacePlatform.Droid")]
		void LivenessStrategy (byte[] p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILivenessStrategy']/method[@name='reset' and count(parameter)=0]"
		[Register ("reset", "()V", "GetResetHandler:Com.Baidu.Idl.Face.Platform.ILivenessStrategyInvoker, Baidu.FacePlatform.Droid")]
		void Reset ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILivenessStrategy']/method[@name='setLivenessStrategyConfig' and count(parameter)=4 and parameter[1][@type='java.util.List&lt;com.baidu.idl.face.platform.LivenessTypeEnum&gt;'] and parameter[2][@type='android.graphics.Rect'] and parameter[3][@type='android.graphics.Rect'] and parameter[4][@type='com.baidu.idl.face.platform.ILivenessStrategyCallback']]"
		[Register ("setLivenessStrategyConfig", "(Ljava/util/List;Landroid/graphics/Rect;Landroid/graphics/Rect;Lcom/baidu/idl/face/platform/ILivenessStrategyCallback;)V", "GetSetLivenessStrategyConfig_Ljava_util_List_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_ILivenessStrategyCallback_Handler:Com.Baidu.Idl.Face.Platform.ILivenessStrategyInvoker, Baidu.FacePlatform.Droid")]
		void SetLivenessStrategyConfig (global::System.Collections.Generic.IList<global::Com.Baidu.Idl.Face.Platform.LivenessTypeEnum>? p0, global::Android.Graphics.Rect? p1, global::Android.Graphics.Rect? p2, ILivenessStrategyCallback? p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILivenessStrategy']/method[@name='setLivenessStrategySoundEnable' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setLivenessStrategySoundEnable", "(Z)V", "GetSetLivenessStrategySoundEnable_ZHandler:Com.Baidu.Idl.Face.Platform.ILivenessStrategyInvoker, Baidu.FacePlatform.Droid")]
		void SetLivenessStrategySoundEnable (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='ILivenessStrategy']/method[@name='setPreviewDegree' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setPreviewDegree", "(I)V", "GetSetPreviewDegree_IHandler:Com.Baidu.Idl.Face.Platform.ILivenessStrategyInvoker, Baidu.FacePlatform.Droid")]
		void SetPreviewDegree (int p0);

	}
}
