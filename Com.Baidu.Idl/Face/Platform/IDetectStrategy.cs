using System;
using Android.Runtime;

namespace Com.Baidu.Idl.Face.Platform {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetectStrategy']"
	[Register ("com/baidu/idl/face/platform/IDetectStrategy", "", "Com.Baidu.Idl.Face.Platform.IDetectStrategyInvoker")]
	public interface IDetectStrategy : global::Android.Runtime.IJavaObject, global::System.IDisposable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetectStrategy']/method[@name='detectStrategy' and count(parameter)=1 and parameter[1][@type='byte[]']]"
		[Register ("detectStrategy", "([B)V", "GetDetectStrategy_arrayBHandler:Com.Baidu.Idl.Face.Platform.IDetectStrategyInvoker, Baidu.FacePlatform.Droid")]
		void DetectStrategy (byte[] p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetectStrategy']/method[@name='getBestFaceImage' and count(parameter)=0]"
		string BestFaceImage {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetectStrategy']/method[@name='getBestFaceImage' and count(parameter)=0]"
			[Register ("getBestFaceImage", "()Ljava/lang/String;", "GetGetBestFaceImageHandler:Com.Baidu.Idl.Face.Platform.IDetectStrategyInvoker, Baidu.FacePlatform.Droid")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetectStrategy']/method[@name='reset' and count(parameter)=0]"
		[Register ("reset", "()V", "GetResetHandler:Com.Baidu.Idl.Face.Platform.IDetectStrategyInvoker, Baidu.FacePlatform.Droid")]
		void Reset ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetectStrategy']/method[@name='setDetectStrategyConfig' and count(parameter)=3 and parameter[1][@type='android.graphics.Rect'] and parameter[2][@type='android.graphics.Rect'] and parameter[3][@type='com.baidu.idl.face.platform.IDetectStrategyCallback']]"
		[Register ("setDetectStrategyConfig", "(Landroid/graphics/Rect;Landroid/graphics/Rect;Lcom/baidu/idl/face/platform/IDetectStrategyCallback;)V", "GetSetDetectStrategyConfig_Landroid_graphics_Rect_Landroid_graphics_Rect_Lcom_baidu_idl_face_platform_IDetectStrategyCallback_Handler:Com.Baidu.Idl.Face.Platform.IDetectStrategyInvoker, Baidu.FacePlatform.Droid")]
		void SetDetectStrategyConfig (global::Android.Graphics.Rect? p0, global::Android.Graphics.Rect? p1, IDetectStrategyCallback? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetectStrategy']/method[@name='setDetectStrategySoundEnable' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setDetectStrategySoundEnable", "(Z)V", "GetSetDetectStrategySoundEnable_ZHandler:Com.Baidu.Idl.Face.Platform.IDetectStrategyInvoker, Baidu.FacePlatform.Droid")]
		void SetDetectStrategySoundEnable (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.baidu.idl.face.platform']/interface[@name='IDetectStrategy']/method[@name='setPreviewDegree' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setPreviewDegree", "(I)V", "GetSetPreviewDegree_IHandler:Com.Baidu.Idl.Face.Platform.IDetectStrategyInvoker, Baidu.FacePlatform.Droid")]
		void SetPreviewDegree (int p0);

	}
}
