namespace testwebservice.ServiceReference1 {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class AddHotelInfoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="AddHotelInfo", Namespace="http://www.dordarel.com/", Order=0)]
        public testwebservice.ServiceReference1.AddHotelInfoRequestBody Body;
        
        public AddHotelInfoRequest() {
        }
        
        public AddHotelInfoRequest(testwebservice.ServiceReference1.AddHotelInfoRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.dordarel.com/")]
    public class AddHotelInfoRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string key;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string Code;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string HotelName;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public int HotelId;
        
        public AddHotelInfoRequestBody() {
        }
        
        public AddHotelInfoRequestBody(string key, string Code, string HotelName, int HotelId) {
            this.key = key;
            this.Code = Code;
            this.HotelName = HotelName;
            this.HotelId = HotelId;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.dordarel.com/")]
    public class AddHotelInfoResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int AddHotelInfoResult;
        
        public AddHotelInfoResponseBody() {
        }
        
        public AddHotelInfoResponseBody(int AddHotelInfoResult) {
            this.AddHotelInfoResult = AddHotelInfoResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class AddHotelInfoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="AddHotelInfoResponse", Namespace="http://www.dordarel.com/", Order=0)]
        public testwebservice.ServiceReference1.AddHotelInfoResponseBody Body;
        
        public AddHotelInfoResponse() {
        }
        
        public AddHotelInfoResponse(testwebservice.ServiceReference1.AddHotelInfoResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.dordarel.com/", ConfigurationName="ServiceReference1.blwwsSoap")]
    public interface blwwsSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/CheckIn", ReplyAction="*")]
        testwebservice.ServiceReference1.CheckInResponse CheckIn(testwebservice.ServiceReference1.CheckInRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/CheckIn2", ReplyAction="*")]
        testwebservice.ServiceReference1.CheckIn2Response CheckIn2(testwebservice.ServiceReference1.CheckIn2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/UploadPhoto", ReplyAction="*")]
        testwebservice.ServiceReference1.UploadPhotoResponse UploadPhoto(testwebservice.ServiceReference1.UploadPhotoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/ChangePhoneNumber", ReplyAction="*")]
        testwebservice.ServiceReference1.ChangePhoneNumberResponse ChangePhoneNumber(testwebservice.ServiceReference1.ChangePhoneNumberRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/CheckOut", ReplyAction="*")]
        testwebservice.ServiceReference1.CheckOutResponse CheckOut(testwebservice.ServiceReference1.CheckOutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/RentRoom", ReplyAction="*")]
        testwebservice.ServiceReference1.RentRoomResponse RentRoom(testwebservice.ServiceReference1.RentRoomRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/PushBaoJing_IsEnable", ReplyAction="*")]
        testwebservice.ServiceReference1.PushBaoJing_IsEnableResponse PushBaoJing_IsEnable(testwebservice.ServiceReference1.PushBaoJing_IsEnableRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/GetPushBaoJing_IsEnable", ReplyAction="*")]
        testwebservice.ServiceReference1.GetPushBaoJing_IsEnableResponse GetPushBaoJing_IsEnable(testwebservice.ServiceReference1.GetPushBaoJing_IsEnableRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/AddHotelInfo", ReplyAction="*")]
        testwebservice.ServiceReference1.AddHotelInfoResponse AddHotelInfo(testwebservice.ServiceReference1.AddHotelInfoRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface blwwsSoapChannel : testwebservice.ServiceReference1.blwwsSoap, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class blwwsSoapClient : System.ServiceModel.ClientBase<testwebservice.ServiceReference1.blwwsSoap>, testwebservice.ServiceReference1.blwwsSoap {
        
        public blwwsSoapClient() {
        }
        
        public blwwsSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public blwwsSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public blwwsSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public blwwsSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        testwebservice.ServiceReference1.CheckInResponse testwebservice.ServiceReference1.blwwsSoap.CheckIn(testwebservice.ServiceReference1.CheckInRequest request) {
            return base.Channel.CheckIn(request);
        }
        
        public bool CheckIn(string key, string code, string roomNumber, System.DateTime checkInDate, string xmlString, ref string errorMsg, string phoneNumber, string idNumber) {
            testwebservice.ServiceReference1.CheckInRequest inValue = new testwebservice.ServiceReference1.CheckInRequest();
            inValue.Body = new testwebservice.ServiceReference1.CheckInRequestBody();
            inValue.Body.key = key;
            inValue.Body.code = code;
            inValue.Body.roomNumber = roomNumber;
            inValue.Body.checkInDate = checkInDate;
            inValue.Body.xmlString = xmlString;
            inValue.Body.errorMsg = errorMsg;
            inValue.Body.phoneNumber = phoneNumber;
            inValue.Body.idNumber = idNumber;
            testwebservice.ServiceReference1.CheckInResponse retVal = ((testwebservice.ServiceReference1.blwwsSoap)(this)).CheckIn(inValue);
            errorMsg = retVal.Body.errorMsg;
            return retVal.Body.CheckInResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        testwebservice.ServiceReference1.CheckIn2Response testwebservice.ServiceReference1.blwwsSoap.CheckIn2(testwebservice.ServiceReference1.CheckIn2Request request) {
            return base.Channel.CheckIn2(request);
        }
        
        public bool CheckIn2(string key, string code, string roomNumber, System.DateTime checkInDate, string xmlString, ref string errorMsg, ref long checkInID, string phoneNumber, string idNumber) {
            testwebservice.ServiceReference1.CheckIn2Request inValue = new testwebservice.ServiceReference1.CheckIn2Request();
            inValue.Body = new testwebservice.ServiceReference1.CheckIn2RequestBody();
            inValue.Body.key = key;
            inValue.Body.code = code;
            inValue.Body.roomNumber = roomNumber;
            inValue.Body.checkInDate = checkInDate;
            inValue.Body.xmlString = xmlString;
            inValue.Body.errorMsg = errorMsg;
            inValue.Body.checkInID = checkInID;
            inValue.Body.phoneNumber = phoneNumber;
            inValue.Body.idNumber = idNumber;
            testwebservice.ServiceReference1.CheckIn2Response retVal = ((testwebservice.ServiceReference1.blwwsSoap)(this)).CheckIn2(inValue);
            errorMsg = retVal.Body.errorMsg;
            checkInID = retVal.Body.checkInID;
            return retVal.Body.CheckIn2Result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        testwebservice.ServiceReference1.UploadPhotoResponse testwebservice.ServiceReference1.blwwsSoap.UploadPhoto(testwebservice.ServiceReference1.UploadPhotoRequest request) {
            return base.Channel.UploadPhoto(request);
        }
        
        public bool UploadPhoto(string key, string code, long checkInID, int idType, string idCard, string name, int sex, string birthday, string photoUrl, byte[] photo, ref string errorMsg) {
            testwebservice.ServiceReference1.UploadPhotoRequest inValue = new testwebservice.ServiceReference1.UploadPhotoRequest();
            inValue.Body = new testwebservice.ServiceReference1.UploadPhotoRequestBody();
            inValue.Body.key = key;
            inValue.Body.code = code;
            inValue.Body.checkInID = checkInID;
            inValue.Body.idType = idType;
            inValue.Body.idCard = idCard;
            inValue.Body.name = name;
            inValue.Body.sex = sex;
            inValue.Body.birthday = birthday;
            inValue.Body.photoUrl = photoUrl;
            inValue.Body.photo = photo;
            inValue.Body.errorMsg = errorMsg;
            testwebservice.ServiceReference1.UploadPhotoResponse retVal = ((testwebservice.ServiceReference1.blwwsSoap)(this)).UploadPhoto(inValue);
            errorMsg = retVal.Body.errorMsg;
            return retVal.Body.UploadPhotoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        testwebservice.ServiceReference1.ChangePhoneNumberResponse testwebservice.ServiceReference1.blwwsSoap.ChangePhoneNumber(testwebservice.ServiceReference1.ChangePhoneNumberRequest request) {
            return base.Channel.ChangePhoneNumber(request);
        }
        
        public bool ChangePhoneNumber(string key, string code, string roomNumber, string phoneNumber, string idNumber, ref string errorMsg) {
            testwebservice.ServiceReference1.ChangePhoneNumberRequest inValue = new testwebservice.ServiceReference1.ChangePhoneNumberRequest();
            inValue.Body = new testwebservice.ServiceReference1.ChangePhoneNumberRequestBody();
            inValue.Body.key = key;
            inValue.Body.code = code;
            inValue.Body.roomNumber = roomNumber;
            inValue.Body.phoneNumber = phoneNumber;
            inValue.Body.idNumber = idNumber;
            inValue.Body.errorMsg = errorMsg;
            testwebservice.ServiceReference1.ChangePhoneNumberResponse retVal = ((testwebservice.ServiceReference1.blwwsSoap)(this)).ChangePhoneNumber(inValue);
            errorMsg = retVal.Body.errorMsg;
            return retVal.Body.ChangePhoneNumberResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        testwebservice.ServiceReference1.CheckOutResponse testwebservice.ServiceReference1.blwwsSoap.CheckOut(testwebservice.ServiceReference1.CheckOutRequest request) {
            return base.Channel.CheckOut(request);
        }
        
        public bool CheckOut(string key, string code, string roomNumber, System.DateTime checkOutDate, ref string errorMsg) {
            testwebservice.ServiceReference1.CheckOutRequest inValue = new testwebservice.ServiceReference1.CheckOutRequest();
            inValue.Body = new testwebservice.ServiceReference1.CheckOutRequestBody();
            inValue.Body.key = key;
            inValue.Body.code = code;
            inValue.Body.roomNumber = roomNumber;
            inValue.Body.checkOutDate = checkOutDate;
            inValue.Body.errorMsg = errorMsg;
            testwebservice.ServiceReference1.CheckOutResponse retVal = ((testwebservice.ServiceReference1.blwwsSoap)(this)).CheckOut(inValue);
            errorMsg = retVal.Body.errorMsg;
            return retVal.Body.CheckOutResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        testwebservice.ServiceReference1.RentRoomResponse testwebservice.ServiceReference1.blwwsSoap.RentRoom(testwebservice.ServiceReference1.RentRoomRequest request) {
            return base.Channel.RentRoom(request);
        }
        
        public bool RentRoom(string key, string code, string roomNumber, System.DateTime rentDate, ref string errorMsg) {
            testwebservice.ServiceReference1.RentRoomRequest inValue = new testwebservice.ServiceReference1.RentRoomRequest();
            inValue.Body = new testwebservice.ServiceReference1.RentRoomRequestBody();
            inValue.Body.key = key;
            inValue.Body.code = code;
            inValue.Body.roomNumber = roomNumber;
            inValue.Body.rentDate = rentDate;
            inValue.Body.errorMsg = errorMsg;
            testwebservice.ServiceReference1.RentRoomResponse retVal = ((testwebservice.ServiceReference1.blwwsSoap)(this)).RentRoom(inValue);
            errorMsg = retVal.Body.errorMsg;
            return retVal.Body.RentRoomResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        testwebservice.ServiceReference1.PushBaoJing_IsEnableResponse testwebservice.ServiceReference1.blwwsSoap.PushBaoJing_IsEnable(testwebservice.ServiceReference1.PushBaoJing_IsEnableRequest request) {
            return base.Channel.PushBaoJing_IsEnable(request);
        }
        
        public void PushBaoJing_IsEnable(string key, string code, bool isable) {
            testwebservice.ServiceReference1.PushBaoJing_IsEnableRequest inValue = new testwebservice.ServiceReference1.PushBaoJing_IsEnableRequest();
            inValue.Body = new testwebservice.ServiceReference1.PushBaoJing_IsEnableRequestBody();
            inValue.Body.key = key;
            inValue.Body.code = code;
            inValue.Body.isable = isable;
            testwebservice.ServiceReference1.PushBaoJing_IsEnableResponse retVal = ((testwebservice.ServiceReference1.blwwsSoap)(this)).PushBaoJing_IsEnable(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        testwebservice.ServiceReference1.GetPushBaoJing_IsEnableResponse testwebservice.ServiceReference1.blwwsSoap.GetPushBaoJing_IsEnable(testwebservice.ServiceReference1.GetPushBaoJing_IsEnableRequest request) {
            return base.Channel.GetPushBaoJing_IsEnable(request);
        }
        
        public int GetPushBaoJing_IsEnable(string key, string code) {
            testwebservice.ServiceReference1.GetPushBaoJing_IsEnableRequest inValue = new testwebservice.ServiceReference1.GetPushBaoJing_IsEnableRequest();
            inValue.Body = new testwebservice.ServiceReference1.GetPushBaoJing_IsEnableRequestBody();
            inValue.Body.key = key;
            inValue.Body.code = code;
            testwebservice.ServiceReference1.GetPushBaoJing_IsEnableResponse retVal = ((testwebservice.ServiceReference1.blwwsSoap)(this)).GetPushBaoJing_IsEnable(inValue);
            return retVal.Body.GetPushBaoJing_IsEnableResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        testwebservice.ServiceReference1.AddHotelInfoResponse testwebservice.ServiceReference1.blwwsSoap.AddHotelInfo(testwebservice.ServiceReference1.AddHotelInfoRequest request) {
            return base.Channel.AddHotelInfo(request);
        }
        
        public int AddHotelInfo(string key, string Code, string HotelName, int HotelId) {
            testwebservice.ServiceReference1.AddHotelInfoRequest inValue = new testwebservice.ServiceReference1.AddHotelInfoRequest();
            inValue.Body = new testwebservice.ServiceReference1.AddHotelInfoRequestBody();
            inValue.Body.key = key;
            inValue.Body.Code = Code;
            inValue.Body.HotelName = HotelName;
            inValue.Body.HotelId = HotelId;
            testwebservice.ServiceReference1.AddHotelInfoResponse retVal = ((testwebservice.ServiceReference1.blwwsSoap)(this)).AddHotelInfo(inValue);
            return retVal.Body.AddHotelInfoResult;
        }
    }
}
