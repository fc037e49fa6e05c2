namespace testwebservice.ServiceReference2 {
    using System.Data;
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadPhoto", WrapperNamespace="http://www.dordarel.com/", IsWrapped=true)]
    public partial class UploadPhotoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=0)]
        public int idType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=1)]
        public string idCard;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=2)]
        public string name;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=3)]
        public int sex;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=4)]
        public string birthday;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] photo;
        
        public UploadPhotoRequest() {
        }
        
        public UploadPhotoRequest(int idType, string idCard, string name, int sex, string birthday, byte[] photo) {
            this.idType = idType;
            this.idCard = idCard;
            this.name = name;
            this.sex = sex;
            this.birthday = birthday;
            this.photo = photo;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadPhotoResponse", WrapperNamespace="http://www.dordarel.com/", IsWrapped=true)]
    public partial class UploadPhotoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=0)]
        public bool UploadPhotoResult;
        
        public UploadPhotoResponse() {
        }
        
        public UploadPhotoResponse(bool UploadPhotoResult) {
            this.UploadPhotoResult = UploadPhotoResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FaceMatch", WrapperNamespace="http://www.dordarel.com/", IsWrapped=true)]
    public partial class FaceMatchRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] photo;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=1)]
        public int idType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=2)]
        public string idCard;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=3)]
        public string name;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=4)]
        public int sex;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] matchPhoto;
        
        public FaceMatchRequest() {
        }
        
        public FaceMatchRequest(byte[] photo, int idType, string idCard, string name, int sex, byte[] matchPhoto) {
            this.photo = photo;
            this.idType = idType;
            this.idCard = idCard;
            this.name = name;
            this.sex = sex;
            this.matchPhoto = matchPhoto;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="FaceMatchResponse", WrapperNamespace="http://www.dordarel.com/", IsWrapped=true)]
    public partial class FaceMatchResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=0)]
        public bool FaceMatchResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=1)]
        public int idType;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=2)]
        public string idCard;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=3)]
        public string name;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=4)]
        public int sex;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.dordarel.com/", Order=5)]
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] matchPhoto;
        
        public FaceMatchResponse() {
        }
        
        public FaceMatchResponse(bool FaceMatchResult, int idType, string idCard, string name, int sex, byte[] matchPhoto) {
            this.FaceMatchResult = FaceMatchResult;
            this.idType = idType;
            this.idCard = idCard;
            this.name = name;
            this.sex = sex;
            this.matchPhoto = matchPhoto;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.dordarel.com/", ConfigurationName="ServiceReference2.syncstatusSoap")]
    public interface syncstatusSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/GetRoomRecord", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetRoomRecord(string code, string roomNumber, string tableName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/GetRoomCustomerByHotelID", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        string GetRoomCustomerByHotelID(int hotelID, string roomNumber, ref string phoneNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/GetRoomCustomer", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetRoomCustomer(long checkInID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/GetHotelCode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetHotelCode();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/GetHotelByCode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataTable GetHotelByCode(string code);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/GetCheckInOrOutRecord", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetCheckInOrOutRecord(string code);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/GetDevices", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataSet GetDevices(string code);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/SaveDevice", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int SaveDevice(long id, string hotelCode, string roomNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/UpdateCheckInOrOutRecord", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        int UpdateCheckInOrOutRecord(string code, long id, int flag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/ValidateNumber", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool ValidateNumber(int hotelID, string roomNumber, string validateCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/ValidateNumberByCode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        bool ValidateNumberByCode(string code, string roomNumber, string validateCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/GetCodeAndRoomNumberByPhone", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Data.DataTable GetCodeAndRoomNumberByPhone(string phone);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/UploadPhoto", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        testwebservice.ServiceReference2.UploadPhotoResponse UploadPhoto(testwebservice.ServiceReference2.UploadPhotoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.dordarel.com/FaceMatch", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        testwebservice.ServiceReference2.FaceMatchResponse FaceMatch(testwebservice.ServiceReference2.FaceMatchRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface syncstatusSoapChannel : testwebservice.ServiceReference2.syncstatusSoap, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class syncstatusSoapClient : System.ServiceModel.ClientBase<testwebservice.ServiceReference2.syncstatusSoap>, testwebservice.ServiceReference2.syncstatusSoap {
        
        public syncstatusSoapClient() {
        }
        
        public syncstatusSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public syncstatusSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public syncstatusSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public syncstatusSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Data.DataSet GetRoomRecord(string code, string roomNumber, string tableName) {
            return base.Channel.GetRoomRecord(code, roomNumber, tableName);
        }
        
        public string GetRoomCustomerByHotelID(int hotelID, string roomNumber, ref string phoneNumber) {
            return base.Channel.GetRoomCustomerByHotelID(hotelID, roomNumber, ref phoneNumber);
        }
        
        public System.Data.DataSet GetRoomCustomer(long checkInID) {
            return base.Channel.GetRoomCustomer(checkInID);
        }
        
        public System.Data.DataSet GetHotelCode() {
            return base.Channel.GetHotelCode();
        }
        
        public System.Data.DataTable GetHotelByCode(string code) {
            return base.Channel.GetHotelByCode(code);
        }
        
        public System.Data.DataSet GetCheckInOrOutRecord(string code) {
            return base.Channel.GetCheckInOrOutRecord(code);
        }
        
        public System.Data.DataSet GetDevices(string code) {
            return base.Channel.GetDevices(code);
        }
        
        public int SaveDevice(long id, string hotelCode, string roomNumber) {
            return base.Channel.SaveDevice(id, hotelCode, roomNumber);
        }
        
        public int UpdateCheckInOrOutRecord(string code, long id, int flag) {
            return base.Channel.UpdateCheckInOrOutRecord(code, id, flag);
        }
        
        public bool ValidateNumber(int hotelID, string roomNumber, string validateCode) {
            return base.Channel.ValidateNumber(hotelID, roomNumber, validateCode);
        }
        
        public bool ValidateNumberByCode(string code, string roomNumber, string validateCode) {
            return base.Channel.ValidateNumberByCode(code, roomNumber, validateCode);
        }
        
        public System.Data.DataTable GetCodeAndRoomNumberByPhone(string phone) {
            return base.Channel.GetCodeAndRoomNumberByPhone(phone);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        testwebservice.ServiceReference2.UploadPhotoResponse testwebservice.ServiceReference2.syncstatusSoap.UploadPhoto(testwebservice.ServiceReference2.UploadPhotoRequest request) {
            return base.Channel.UploadPhoto(request);
        }
        
        public bool UploadPhoto(int idType, string idCard, string name, int sex, string birthday, byte[] photo) {
            testwebservice.ServiceReference2.UploadPhotoRequest inValue = new testwebservice.ServiceReference2.UploadPhotoRequest();
            inValue.idType = idType;
            inValue.idCard = idCard;
            inValue.name = name;
            inValue.sex = sex;
            inValue.birthday = birthday;
            inValue.photo = photo;
            testwebservice.ServiceReference2.UploadPhotoResponse retVal = ((testwebservice.ServiceReference2.syncstatusSoap)(this)).UploadPhoto(inValue);
            return retVal.UploadPhotoResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        testwebservice.ServiceReference2.FaceMatchResponse testwebservice.ServiceReference2.syncstatusSoap.FaceMatch(testwebservice.ServiceReference2.FaceMatchRequest request) {
            return base.Channel.FaceMatch(request);
        }
        
        public bool FaceMatch(byte[] photo, ref int idType, ref string idCard, ref string name, ref int sex, ref byte[] matchPhoto) {
            testwebservice.ServiceReference2.FaceMatchRequest inValue = new testwebservice.ServiceReference2.FaceMatchRequest();
            inValue.photo = photo;
            inValue.idType = idType;
            inValue.idCard = idCard;
            inValue.name = name;
            inValue.sex = sex;
            inValue.matchPhoto = matchPhoto;
            testwebservice.ServiceReference2.FaceMatchResponse retVal = ((testwebservice.ServiceReference2.syncstatusSoap)(this)).FaceMatch(inValue);
            idType = retVal.idType;
            idCard = retVal.idCard;
            name = retVal.name;
            sex = retVal.sex;
            matchPhoto = retVal.matchPhoto;
            return retVal.FaceMatchResult;
        }
    }
}
