/*
 * Builds a registry of numeric result codes, each paired with a text reason, and keys them all by
 * number in one static HashMap. The static constructor creates the map first. It then registers
 * every predefined code through the get-or-create valueOf(Integer, string) and keeps each returned
 * instance in a public static field. Callers turn a received number back into an instance with the
 * int overloads of valueOf, which only read the map. The Integer overload can also add new codes
 * at runtime. Because all of these share the one map, a code registered later is visible to every
 * later lookup and to getAllErrorCodes.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;

namespace com.bratelix.push.sdk
{
	#pragma warning disable 1591

	/// <summary>
	/// Instances are created only inside valueOf(Integer, string), and the constructor is private,
	/// so two lookups of the same number return the same reference.
	/// </summary>
	public class ErrorCode : global::java.lang.Object
	{
		/// <summary>
		/// Holds the number the instance was registered under. setValue changes this field but not
		/// the map key, so valueOf still finds the object under its original number.
		/// </summary>
		private int value;

		/// <summary>
		/// Holds the text reason. getName and getDescription both return it.
		/// </summary>
		private string description;

		/// <summary>
		/// Called only from valueOf(Integer, string), right before the new instance is stored in
		/// the map.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] {
			159, 176, 104, 103, 103
		})]
		private ErrorCode(int value, string description)
		{
			this.value = value;
			this.description = description;
		}

		/// <summary>
		/// Returns a new, empty map. The static constructor must assign it to intErrorCodeMap
		/// before any registration, or the valueOf calls there would dereference a null map.
		/// </summary>
		[global::IKVM.Attributes.Signature("()Ljava/util/HashMap<Ljava/lang/Integer;Lcom/bratelix/push/sdk/ErrorCode;>;")]
		[LineNumberTable(new byte[] {
			159, 163, 134
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static global::java.util.HashMap createIntegerErrorCodeMapping()
		{
			return new global::java.util.HashMap();
		}

		/// <summary>
		/// Returns null when nothing is registered under the number. For example, valueOf(10015)
		/// returns null because the static constructor skips from 10014 to 10016.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(81)]
		public static ErrorCode valueOf(int value)
		{
			return (ErrorCode)intErrorCodeMap.get((object)global::java.lang.Integer.valueOf(value));
		}

		/// <summary>
		/// Performs the same lookup but substitutes the caller's fallback on a miss. For example,
		/// valueOf(99, UnknowError) returns the instance registered for -1. The fallback is
		/// returned as given, even when it is null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] {
			35, 118, 99, 130
		})]
		public static ErrorCode valueOf(int value, ErrorCode defaultIfMissing)
		{
			ErrorCode errorCode = (ErrorCode)intErrorCodeMap.get((object)global::java.lang.Integer.valueOf(value));
			if (errorCode == null)
			{
				return defaultIfMissing;
			}
			return errorCode;
		}

		/// <summary>
		/// Works as get-or-create. When the code is already registered, the stored instance comes
		/// back and reason is ignored, so valueOf(0, "other") still returns Success with its
		/// original text. Otherwise a new instance is built from the code's int value and stored
		/// under the same Integer key. A null code misses the map and then fails on intValue.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(new byte[] {
			43, 145, 99, 109, 141
		})]
		public static ErrorCode valueOf(global::java.lang.Integer code, string reason)
		{
			ErrorCode errorCode = (ErrorCode)intErrorCodeMap.get((object)code);
			if (errorCode == null)
			{
				errorCode = new ErrorCode(((global::java.lang.Number)code).intValue(), reason);
				intErrorCodeMap.put((object)code, (object)errorCode);
			}
			return errorCode;
		}

		/// <summary>
		/// Returns the HashMap's live values view rather than a copy, so codes added later through
		/// valueOf appear in it. HashMap defines no ordering, so the codes do not come back in
		/// numeric order.
		/// </summary>
		[global::IKVM.Attributes.Signature("()Ljava/util/Collection<Lcom/bratelix/push/sdk/ErrorCode;>;")]
		[LineNumberTable(27)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static global::java.util.Collection getAllErrorCodes()
		{
			return intErrorCodeMap.values();
		}

		/// <summary>
		/// Returns the description, since no separate name is stored; the result always equals
		/// getDescription.
		/// </summary>
		public virtual string getName()
		{
			return description;
		}

		/// <summary>
		/// Leaves description null. getName and getDescription then return null, and
		/// getFullDescription prints the text "null" in its place.
		/// </summary>
		[global::IKVM.Attributes.LineNumberTable(new byte[]
		{
			159, 172, 104, 103
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		private ErrorCode(int value)
		{
			this.value = value;
		}

		/// <summary>
		/// Delegates to java.lang.Object, so the result carries neither the number nor the reason.
		/// getFullDescription includes both.
		/// </summary>
		[LineNumberTable(41)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string toString()
		{
			return base.toString();
		}

		/// <summary>
		/// Joins name, number and description with commas. Because getName returns the description,
		/// the reason appears twice: SystemError gives its reason, then ",10001,", then the reason
		/// again.
		/// </summary>
		[LineNumberTable(45)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getFullDescription()
		{
			return new global::java.lang.StringBuilder().append(getName()).append(",").append(value).append(",").append(description).toString();
		}

		public virtual int getValue()
		{
			return value;
		}

		/// <summary>
		/// Changes only the field. The map keeps the object under its old number, so
		/// valueOf(newValue) will not find it while valueOf(oldValue) still does.
		/// </summary>
		public virtual void setValue(int value)
		{
			this.value = value;
		}

		public virtual string getDescription()
		{
			return description;
		}

		/// <summary>
		/// Replaces the text on the shared instance, so every holder sees the change, including the
		/// matching public static field.
		/// </summary>
		public virtual void setDescription(string description)
		{
			this.description = description;
		}


		/// <summary>
		/// Runs once, before the class is first used. The map is assigned first because every
		/// valueOf call below stores into it. Each number is paired with the reason declared on the
		/// line after it, so the variable suffixes are off by one: inr goes with reason2, and inr45
		/// goes with reason46.
		/// </summary>
		static ErrorCode()
		{
			intErrorCodeMap = createIntegerErrorCodeMapping();
			var text = global::java.lang.Integer.valueOf(-1);
			string reason = "未知错误";
			var inr = global::java.lang.Integer.valueOf(0);
			string reason2 = "成功";
			var inr2 = global::java.lang.Integer.valueOf(100);
			string reason3 = "参数不能为空";
			var inr3 = global::java.lang.Integer.valueOf(10001);
			string reason4 = "系统错误";
			var inr4 = global::java.lang.Integer.valueOf(10002);
			string reason5 = "服务暂停";
			var inr5 = global::java.lang.Integer.valueOf(10003);
			string reason6 = "远程服务错误";
			var inr6 = global::java.lang.Integer.valueOf(10004);
			string reason7 = "IP限制不能请求该资源";
			var inr7 = global::java.lang.Integer.valueOf(10005);
			string reason8 = "该资源需要appkey拥有授权";
			var inr8 = global::java.lang.Integer.valueOf(10006);
			string reason9 = "缺少appkey参数";
			var inr9 = global::java.lang.Integer.valueOf(10007);
			string reason10 = "不支持的 mime type";
			var inr10 = global::java.lang.Integer.valueOf(10008);
			string reason11 = "参数错误，请参考API文档";
			var inr11 = global::java.lang.Integer.valueOf(10009);
			string reason12 = "系统繁忙";
			var inr12 = global::java.lang.Integer.valueOf(10010);
			string reason13 = "任务超时";
			var inr13 = global::java.lang.Integer.valueOf(10011);
			string reason14 = "RPC错误";
			var inr14 = global::java.lang.Integer.valueOf(10012);
			string reason15 = "非法请求";
			var inr15 = global::java.lang.Integer.valueOf(10013);
			string reason16 = "不合法的用户";
			var inr16 = global::java.lang.Integer.valueOf(10014);
			string reason17 = "应用的接口访问权限受限";
			var inr17 = global::java.lang.Integer.valueOf(10016);
			string reason18 = "缺失必选参数";
			var inr18 = global::java.lang.Integer.valueOf(10017);
			string reason19 = "参数值非法";
			var inr19 = global::java.lang.Integer.valueOf(10018);
			string reason20 = "请求长度超过限制";
			var inr20 = global::java.lang.Integer.valueOf(10020);
			string reason21 = "接口不存在";
			var inr21 = global::java.lang.Integer.valueOf(10021);
			string reason22 = "请求的HTTP方法不支持";
			var inr22 = global::java.lang.Integer.valueOf(10022);
			string reason23 = "IP请求频次超过上限";
			var inr23 = global::java.lang.Integer.valueOf(10023);
			string reason24 = "用户请求频次超过上限";
			var inr24 = global::java.lang.Integer.valueOf(10024);
			string reason25 = "用户请求特殊接口频次超过上限";
			var inr25 = global::java.lang.Integer.valueOf(10025);
			string reason26 = "Callback连接不合法";
			var inr26 = global::java.lang.Integer.valueOf(10026);
			string reason27 = "应用被加入黑名单，不能调用API";
			var inr27 = global::java.lang.Integer.valueOf(10027);
			string reason28 = "应用的API调用太频繁";
			var inr28 = global::java.lang.Integer.valueOf(10028);
			string reason29 = "应用API调用总数太频繁";
			var inr29 = global::java.lang.Integer.valueOf(10029);
			string reason30 = "不合法的设备";
			var inr30 = global::java.lang.Integer.valueOf(22000);
			string reason31 = "非法应用";
			var inr31 = global::java.lang.Integer.valueOf(22001);
			string reason32 = "应用不存在";
			var inr32 = global::java.lang.Integer.valueOf(22002);
			string reason33 = "应用已经撤销";
			var inr33 = global::java.lang.Integer.valueOf(22003);
			string reason34 = "更新应用程序失败";
			var inr34 = global::java.lang.Integer.valueOf(22004);
			string reason35 = "缺少应用程序信息";
			var inr35 = global::java.lang.Integer.valueOf(22005);
			string reason36 = "应用程序名字不合法";
			var inr36 = global::java.lang.Integer.valueOf(22006);
			string reason37 = "应用程序Id不合法";
			var inr37 = global::java.lang.Integer.valueOf(22007);
			string reason38 = "应用程序Key不合法";
			var inr38 = global::java.lang.Integer.valueOf(22008);
			string reason39 = "应用程序Secret不合法";
			var inr39 = global::java.lang.Integer.valueOf(22020);
			string reason40 = "应用程序描述信息不合法";
			var inr40 = global::java.lang.Integer.valueOf(22021);
			string reason41 = "用户没有授权给应用程序";
			var inr41 = global::java.lang.Integer.valueOf(22022);
			string reason42 = "应用程序package name不合法";
			var inr42 = global::java.lang.Integer.valueOf(22100);
			string reason43 = "应用通知数据格式不合法";
			var inr43 = global::java.lang.Integer.valueOf(22101);
			string reason44 = "太多应用通知消息";
			var inr44 = global::java.lang.Integer.valueOf(22102);
			string reason45 = "发送应用通知消息失败";
			var inr45 = global::java.lang.Integer.valueOf(22103);
			string reason46 = "应用通知ID不合法";
			// The fields are assigned in the same order the numbers were declared. So Success gets
			// 0, NotBlank gets 100, SystemError gets 10001, and the last field, InvalidNotifyId,
			// gets 22103. No number repeats, so each call here creates a fresh instance instead of
			// returning an earlier one.
			UnknowError = valueOf(text, reason);
			Success = valueOf(inr, reason2);
			NotBlank = valueOf(inr2, reason3);
			SystemError = valueOf(inr3, reason4);
			ServiceUnavailable = valueOf(inr4, reason5);
			RemoteServiceError = valueOf(inr5, reason6);
			IpLimit = valueOf(inr6, reason7);
			PermissionDenied = valueOf(inr7, reason8);
			MissAppKey = valueOf(inr8, reason9);
			UnsupportMimeType = valueOf(inr9, reason10);
			ParameterError = valueOf(inr10, reason11);
			SystemIsBusy = valueOf(inr11, reason12);
			JobExpired = valueOf(inr12, reason13);
			RpcError = valueOf(inr13, reason14);
			IllegalRequest = valueOf(inr14, reason15);
			InvalidUser = valueOf(inr15, reason16);
			InsufficientPermissions = valueOf(inr16, reason17);
			MissRequiredParameter = valueOf(inr17, reason18);
			InvalidParameterValue = valueOf(inr18, reason19);
			RequestBodyLengthTooLong = valueOf(inr19, reason20);
			RequestApiNotFound = valueOf(inr20, reason21);
			HttpMethodUnsupport = valueOf(inr21, reason22);
			IpRequestExceedQuota = valueOf(inr22, reason23);
			UserRequestExceedQuota = valueOf(inr23, reason24);
			UserRequestApiExceedQuota = valueOf(inr24, reason25);
			InvalidCallbackUrl = valueOf(inr25, reason26);
			ApplicationInBlacklist = valueOf(inr26, reason27);
			ApplicationApiCallExceedQuota = valueOf(inr27, reason28);
			ApplicationTotalApiCallExceedQuota = valueOf(inr28, reason29);
			InvalidDevice = valueOf(inr29, reason30);
			ApplicationIllegal = valueOf(inr30, reason31);
			ApplicationNotExists = valueOf(inr31, reason32);
			ApplicationRevoked = valueOf(inr32, reason33);
			UpdateApplicationInfoFail = valueOf(inr33, reason34);
			MissApplicationInfo = valueOf(inr34, reason35);
			InvalidApplicationName = valueOf(inr35, reason36);
			InvalidApplicationId = valueOf(inr36, reason37);
			InvalidApplicationKey = valueOf(inr37, reason38);
			InvalidApplicationSecret = valueOf(inr38, reason39);
			InvalidApplicationDescription = valueOf(inr39, reason40);
			UserNotAuthorizeApplication = valueOf(inr40, reason41);
			InvalidPackageName = valueOf(inr41, reason42);
			InvalidApplicationNotificationFormat = valueOf(inr42, reason43);
			TooManyApplicationNotification = valueOf(inr43, reason44);
			SendApplicationNotificationFail = valueOf(inr44, reason45);
			InvalidNotifyId = valueOf(inr45, reason46);
		}

		/// <summary>
		/// Keyed by boxed Integer, which compares by value. Lookups that box the same number
		/// separately therefore reach the same entry.
		/// </summary>
		[global::IKVM.Attributes.Signature("Ljava/util/HashMap<Ljava/lang/Integer;Lcom/bratelix/push/sdk/ErrorCode;>;")]
		private static global::java.util.HashMap intErrorCodeMap;

		/// <summary>
		/// Holds code -1, the first one registered. It is a convenient fallback for the
		/// two-argument valueOf(int, ErrorCode).
		/// </summary>
		public static ErrorCode UnknowError;

		/// <summary>
		/// Holds code 0.
		/// </summary>
		public static ErrorCode Success;

		/// <summary>
		/// Holds code 100. The general codes that follow run from 10001 to 10029, with gaps at
		/// 10015 and 10019.
		/// </summary>
		public static ErrorCode NotBlank;

		public static ErrorCode SystemError;

		public static ErrorCode ServiceUnavailable;

		public static ErrorCode RemoteServiceError;

		public static ErrorCode IpLimit;

		public static ErrorCode PermissionDenied;

		public static ErrorCode MissAppKey;

		public static ErrorCode UnsupportMimeType;

		public static ErrorCode ParameterError;

		public static ErrorCode SystemIsBusy;

		/// <summary>
		/// Holds code 10010.
		/// </summary>
		public static ErrorCode JobExpired;

		public static ErrorCode RpcError;

		public static ErrorCode IllegalRequest;

		public static ErrorCode InvalidUser;

		public static ErrorCode InsufficientPermissions;

		public static ErrorCode MissRequiredParameter;

		public static ErrorCode InvalidParameterValue;

		public static ErrorCode RequestBodyLengthTooLong;

		/// <summary>
		/// Holds code 10020.
		/// </summary>
		public static ErrorCode RequestApiNotFound;

		public static ErrorCode HttpMethodUnsupport;

		public static ErrorCode IpRequestExceedQuota;

		public static ErrorCode UserRequestExceedQuota;

		public static ErrorCode UserRequestApiExceedQuota;

		public static ErrorCode InvalidCallbackUrl;

		public static ErrorCode ApplicationInBlacklist;

		public static ErrorCode ApplicationApiCallExceedQuota;

		public static ErrorCode ApplicationTotalApiCallExceedQuota;

		/// <summary>
		/// Holds code 10029, the last of the 100xx group.
		/// </summary>
		public static ErrorCode InvalidDevice;

		/// <summary>
		/// Holds code 22000, the first of the 22xxx group.
		/// </summary>
		public static ErrorCode ApplicationIllegal;

		public static ErrorCode ApplicationNotExists;

		public static ErrorCode ApplicationRevoked;

		public static ErrorCode UpdateApplicationInfoFail;

		public static ErrorCode MissApplicationInfo;

		public static ErrorCode InvalidApplicationName;

		public static ErrorCode InvalidApplicationId;

		/// <summary>
		/// Holds code 22007.
		/// </summary>
		public static ErrorCode InvalidApplicationKey;

		public static ErrorCode InvalidApplicationSecret;

		public static ErrorCode InvalidApplicationDescription;

		public static ErrorCode UserNotAuthorizeApplication;

		/// <summary>
		/// Holds code 22022. The numbering then jumps to 22100 for the notification codes.
		/// </summary>
		public static ErrorCode InvalidPackageName;

		public static ErrorCode InvalidApplicationNotificationFormat;

		public static ErrorCode TooManyApplicationNotification;

		public static ErrorCode SendApplicationNotificationFail;

		/// <summary>
		/// Holds code 22103, the last one registered. The field is public and not readonly, so
		/// reassigning it changes what callers read but leaves the map entry untouched.
		/// </summary>
		public static ErrorCode InvalidNotifyId;
	}
}
