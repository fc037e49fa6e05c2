namespace RCUHost.ServiceReference1 {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResponseBySyncRoomInfo", Namespace="http://schemas.datacontract.org/2004/07/JTE.Server.NewModel.MoveLock")]
    [System.SerializableAttribute()]
    public partial class ResponseBySyncRoomInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string appIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int countField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private RCUHost.ServiceReference1.RoomInfo[] listField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string messageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int statusField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string appId {
            get {
                return this.appIdField;
            }
            set {
                if ((object.ReferenceEquals(this.appIdField, value) != true)) {
                    this.appIdField = value;
                    this.RaisePropertyChanged("appId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int count {
            get {
                return this.countField;
            }
            set {
                if ((this.countField.Equals(value) != true)) {
                    this.countField = value;
                    this.RaisePropertyChanged("count");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RCUHost.ServiceReference1.RoomInfo[] list {
            get {
                return this.listField;
            }
            set {
                if ((object.ReferenceEquals(this.listField, value) != true)) {
                    this.listField = value;
                    this.RaisePropertyChanged("list");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string message {
            get {
                return this.messageField;
            }
            set {
                if ((object.ReferenceEquals(this.messageField, value) != true)) {
                    this.messageField = value;
                    this.RaisePropertyChanged("message");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int status {
            get {
                return this.statusField;
            }
            set {
                if ((this.statusField.Equals(value) != true)) {
                    this.statusField = value;
                    this.RaisePropertyChanged("status");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RoomInfo", Namespace="http://schemas.datacontract.org/2004/07/JTE.Server.NewModel.MoveLock")]
    [System.SerializableAttribute()]
    public partial class RoomInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string hotelIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string hotelNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string roomIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string roomNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string roomStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string roomTypeNameField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string hotelId {
            get {
                return this.hotelIdField;
            }
            set {
                if ((object.ReferenceEquals(this.hotelIdField, value) != true)) {
                    this.hotelIdField = value;
                    this.RaisePropertyChanged("hotelId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string hotelName {
            get {
                return this.hotelNameField;
            }
            set {
                if ((object.ReferenceEquals(this.hotelNameField, value) != true)) {
                    this.hotelNameField = value;
                    this.RaisePropertyChanged("hotelName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string roomId {
            get {
                return this.roomIdField;
            }
            set {
                if ((object.ReferenceEquals(this.roomIdField, value) != true)) {
                    this.roomIdField = value;
                    this.RaisePropertyChanged("roomId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string roomName {
            get {
                return this.roomNameField;
            }
            set {
                if ((object.ReferenceEquals(this.roomNameField, value) != true)) {
                    this.roomNameField = value;
                    this.RaisePropertyChanged("roomName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string roomStatus {
            get {
                return this.roomStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.roomStatusField, value) != true)) {
                    this.roomStatusField = value;
                    this.RaisePropertyChanged("roomStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string roomTypeName {
            get {
                return this.roomTypeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.roomTypeNameField, value) != true)) {
                    this.roomTypeNameField = value;
                    this.RaisePropertyChanged("roomTypeName");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ThirdpartyServiceClient : System.ServiceModel.ClientBase<RCUHost.ServiceReference1.IThirdpartyService>, RCUHost.ServiceReference1.IThirdpartyService {
        
        public ThirdpartyServiceClient() {
        }
        
        public ThirdpartyServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ThirdpartyServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ThirdpartyServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ThirdpartyServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GetRoomPriceByLadder(string message) {
            return base.Channel.GetRoomPriceByLadder(message);
        }
        
        public string setTogetherByRoom(string message) {
            return base.Channel.setTogetherByRoom(message);
        }
        
        public string setGift(string message) {
            return base.Channel.setGift(message);
        }
        
        public string createBooksByMoreRoomtype(string message) {
            return base.Channel.createBooksByMoreRoomtype(message);
        }
        
        public string modifyBookByMoreRoomtype(string message) {
            return base.Channel.modifyBookByMoreRoomtype(message);
        }
        
        public string checkRoom(string message) {
            return base.Channel.checkRoom(message);
        }
        
        public string ThirdPay(string message) {
            return base.Channel.ThirdPay(message);
        }
        
        public string ThirdReturn(string message) {
            return base.Channel.ThirdReturn(message);
        }
        
        public string GetOrderBylock(string message) {
            return base.Channel.GetOrderBylock(message);
        }
        
        public RCUHost.ServiceReference1.ResponseBySyncRoomInfo syncRoomInfo(string lastTime, string startIndex, string size) {
            return base.Channel.syncRoomInfo(lastTime, startIndex, size);
        }
        
        public string generateComprechensiveReports(string message) {
            return base.Channel.generateComprechensiveReports(message);
        }
        
        public string LockRoom(string message) {
            return base.Channel.LockRoom(message);
        }
        
        public string OpenLockRoom(string message) {
            return base.Channel.OpenLockRoom(message);
        }
        
        public string GetRoomServiceState(string message) {
            return base.Channel.GetRoomServiceState(message);
        }
        
        public string GetBreakFastNum(string message) {
            return base.Channel.GetBreakFastNum(message);
        }
        
        public string GetHistoryOrderReceivables(string message) {
            return base.Channel.GetHistoryOrderReceivables(message);
        }
        
        public string BusinessByDay(string message) {
            return base.Channel.BusinessByDay(message);
        }
        
        public string PoliceByCheckInRoom(string message) {
            return base.Channel.PoliceByCheckInRoom(message);
        }
        
        public string PoliceByCheckOutRoom(string message) {
            return base.Channel.PoliceByCheckOutRoom(message);
        }
        
        public string CheckOutByroomByCardNum(string message) {
            return base.Channel.CheckOutByroomByCardNum(message);
        }
        
        public string SetUnit(string message) {
            return base.Channel.SetUnit(message);
        }
        
        public string GetUsableRoom(string message) {
            return base.Channel.GetUsableRoom(message);
        }
        
        public string ThirdComprechensiveReports(string message) {
            return base.Channel.ThirdComprechensiveReports(message);
        }
        
        public string GetInfoByRoomNo(string message) {
            return base.Channel.GetInfoByRoomNo(message);
        }
        
        public string DeleteGuestByRoom(string message) {
            return base.Channel.DeleteGuestByRoom(message);
        }
        
        public string GetReserveInfo(string message) {
            return base.Channel.GetReserveInfo(message);
        }
        
        public string GetBuildingInfo(string message) {
            return base.Channel.GetBuildingInfo(message);
        }
        
        public string getMemberCoupon(string message) {
            return base.Channel.getMemberCoupon(message);
        }
        
        public string getCouponVerifyPara(string message) {
            return base.Channel.getCouponVerifyPara(message);
        }
        
        public string EditGuestInfo(string message) {
            return base.Channel.EditGuestInfo(message);
        }
        
        public string ThirdActiveMember(string message) {
            return base.Channel.ThirdActiveMember(message);
        }
        
        public string GetMemberByCard(string message) {
            return base.Channel.GetMemberByCard(message);
        }
        
        public string GetHotelUsableRoomCount(string message) {
            return base.Channel.GetHotelUsableRoomCount(message);
        }
        
        public string ARInvoice(string message) {
            return base.Channel.ARInvoice(message);
        }
        
        public string ARReceipt(string message) {
            return base.Channel.ARReceipt(message);
        }
        
        public string GLJournal(string message) {
            return base.Channel.GLJournal(message);
        }
        
        public string JBSupplier(string message) {
            return base.Channel.JBSupplier(message);
        }
        
        public string AppendReserve(string message) {
            return base.Channel.AppendReserve(message);
        }
        
        public string AddMultibatchOrder(string message) {
            return base.Channel.AddMultibatchOrder(message);
        }
        
        public string GetStayInOrders(string message) {
            return base.Channel.GetStayInOrders(message);
        }
        
        public string SetMemberUpgrade(string message) {
            return base.Channel.SetMemberUpgrade(message);
        }
        
        public string GetUpgradeRules(string message) {
            return base.Channel.GetUpgradeRules(message);
        }
        
        public string GetRechargeRules(string message) {
            return base.Channel.GetRechargeRules(message);
        }
        
        public string GetUsableRoomCount(string message) {
            return base.Channel.GetUsableRoomCount(message);
        }
        
        public string QueryUOrderAcc(string message) {
            return base.Channel.QueryUOrderAcc(message);
        }
        
        public string QueryUOrderAccNew(string message) {
            return base.Channel.QueryUOrderAccNew(message);
        }
        
        public string GetOrder(string message) {
            return base.Channel.GetOrder(message);
        }
        
        public string GetOrderNew(string message) {
            return base.Channel.GetOrderNew(message);
        }
        
        public string InsertMemberGuest(string message) {
            return base.Channel.InsertMemberGuest(message);
        }
        
        public string GetMember(string message) {
            return base.Channel.GetMember(message);
        }
        
        public string GetMemberType(string message) {
            return base.Channel.GetMemberType(message);
        }
        
        public string SetMemberMoney(string money) {
            return base.Channel.SetMemberMoney(money);
        }
        
        public string SetExchange(string message) {
            return base.Channel.SetExchange(message);
        }
        
        public string SetActive(string message) {
            return base.Channel.SetActive(message);
        }
        
        public string SetMemberCoustomer(string message) {
            return base.Channel.SetMemberCoustomer(message);
        }
        
        public string SetExchangeMemberCardNo(string message) {
            return base.Channel.SetExchangeMemberCardNo(message);
        }
        
        public string SetExchangeMemberCancel(string message) {
            return base.Channel.SetExchangeMemberCancel(message);
        }
        
        public string SetExchangeMemberPassword(string message) {
            return base.Channel.SetExchangeMemberPassword(message);
        }
        
        public string SetUnitPotoCol(string message) {
            return base.Channel.SetUnitPotoCol(message);
        }
        
        public string SetUnitCollection(string message) {
            return base.Channel.SetUnitCollection(message);
        }
        
        public string GetUnitAccount(string message) {
            return base.Channel.GetUnitAccount(message);
        }
        
        public string SetUnitAccount(string dcmessage, string jsmessage) {
            return base.Channel.SetUnitAccount(dcmessage, jsmessage);
        }
        
        public string GetHotelCodeInfo(string hotelname) {
            return base.Channel.GetHotelCodeInfo(hotelname);
        }
        
        public string GethHotelcodeNew(string hotelname) {
            return base.Channel.GethHotelcodeNew(hotelname);
        }
        
        public string GethHotelcode(string hotelname) {
            return base.Channel.GethHotelcode(hotelname);
        }
        
        public string Setaccounts(string message) {
            return base.Channel.Setaccounts(message);
        }
        
        public string SetMediPotolCol(string message) {
            return base.Channel.SetMediPotolCol(message);
        }
        
        public string Getstandard(string hotelcode) {
            return base.Channel.Getstandard(hotelcode);
        }
        
        public string GetAccountsYue(string message) {
            return base.Channel.GetAccountsYue(message);
        }
        
        public string GetUnitPotoCol(string message) {
            return base.Channel.GetUnitPotoCol(message);
        }
        
        public string GetMediPotoCol(string message) {
            return base.Channel.GetMediPotoCol(message);
        }
        
        public string SetUnitMdiAccounts(string message) {
            return base.Channel.SetUnitMdiAccounts(message);
        }
        
        public string SendDesindOutRoom(string message) {
            return base.Channel.SendDesindOutRoom(message);
        }
        
        public string SendProocessByRoom(string message) {
            return base.Channel.SendProocessByRoom(message);
        }
        
        public string GetStateByRoom(string message) {
            return base.Channel.GetStateByRoom(message);
        }
        
        public string GetStateByRoomNew(string message) {
            return base.Channel.GetStateByRoomNew(message);
        }
        
        public string GetReserve(string message) {
            return base.Channel.GetReserve(message);
        }
        
        public string GetRoomType(string message) {
            return base.Channel.GetRoomType(message);
        }
        
        public string GetRoomPrice(string message) {
            return base.Channel.GetRoomPrice(message);
        }
        
        public string CheckInRoom(string message) {
            return base.Channel.CheckInRoom(message);
        }
        
        public string CheckInRoomNew(string message) {
            return base.Channel.CheckInRoomNew(message);
        }
        
        public string CheckInRoomNewByCardNum(string message) {
            return base.Channel.CheckInRoomNewByCardNum(message);
        }
        
        public string AgainCheckInroom(string message) {
            return base.Channel.AgainCheckInroom(message);
        }
        
        public string AgainCheckInroomNew(string message) {
            return base.Channel.AgainCheckInroomNew(message);
        }
        
        public string SaveOutByroom(string message) {
            return base.Channel.SaveOutByroom(message);
        }
        
        public string SaveOutByroomByCardNum(string message) {
            return base.Channel.SaveOutByroomByCardNum(message);
        }
        
        public string GetLeavemessage(string message) {
            return base.Channel.GetLeavemessage(message);
        }
        
        public string SetMemberType(string message) {
            return base.Channel.SetMemberType(message);
        }
        
        public string ThirdSetMemberGuest(string message) {
            return base.Channel.ThirdSetMemberGuest(message);
        }
        
        public string getRoomStatus(string message) {
            return base.Channel.getRoomStatus(message);
        }
        
        public string getRoomStatusNew(string message) {
            return base.Channel.getRoomStatusNew(message);
        }
        
        public string payBookGold(string message) {
            return base.Channel.payBookGold(message);
        }
        
        public string checkMemberWx(string message) {
            return base.Channel.checkMemberWx(message);
        }
        
        public string checkMember(string message) {
            return base.Channel.checkMember(message);
        }
        
        public string getOrderInfo(string message) {
            return base.Channel.getOrderInfo(message);
        }
        
        public string getBottomPrice(string message) {
            return base.Channel.getBottomPrice(message);
        }
        
        public string getBottomPriceByMemberType(string message) {
            return base.Channel.getBottomPriceByMemberType(message);
        }
        
        public string createBookrq(string message) {
            return base.Channel.createBookrq(message);
        }
        
        public string UpdateMemberGuest(string message) {
            return base.Channel.UpdateMemberGuest(message);
        }
        
        public string CancelBookrq(string message) {
            return base.Channel.CancelBookrq(message);
        }
        
        public string setReserveroom(string message) {
            return base.Channel.setReserveroom(message);
        }
        
        public string reserveCheckInRoom(string message) {
            return base.Channel.reserveCheckInRoom(message);
        }
        
        public string reserveCheckInRoomNew(string message) {
            return base.Channel.reserveCheckInRoomNew(message);
        }
        
        public string reserveCheckInRoomNewByCardNum(string message) {
            return base.Channel.reserveCheckInRoomNewByCardNum(message);
        }
        
        public string GetSpacialPlanpriceCode(string hotelcode) {
            return base.Channel.GetSpacialPlanpriceCode(hotelcode);
        }
        
        public string GetSpacialPlanpriceCodeNew(string hotelcode) {
            return base.Channel.GetSpacialPlanpriceCodeNew(hotelcode);
        }
        
        public string GetZcodePlanPriceCode(string hotelcode) {
            return base.Channel.GetZcodePlanPriceCode(hotelcode);
        }
        
        public string GetZcodePlanPriceCodeNew(string hotelcode) {
            return base.Channel.GetZcodePlanPriceCodeNew(hotelcode);
        }
        
        public bool IsExistsAccounts(string message) {
            return base.Channel.IsExistsAccounts(message);
        }
        
        public string GetHistoryOrder(string message) {
            return base.Channel.GetHistoryOrder(message);
        }
        
        public string SendIdentificatioinByCard(string message) {
            return base.Channel.SendIdentificatioinByCard(message);
        }
        
        public string GetMemberStoreActive(string message) {
            return base.Channel.GetMemberStoreActive(message);
        }
        
        public string SendtateByCard(string message) {
            return base.Channel.SendtateByCard(message);
        }
        
        public string SetMemberCoustomerNew(string message) {
            return base.Channel.SetMemberCoustomerNew(message);
        }
        
        public string createGuest(string message) {
            return base.Channel.createGuest(message);
        }
        
        public string selectGuest(string message) {
            return base.Channel.selectGuest(message);
        }
        
        public string sendService(string message) {
            return base.Channel.sendService(message);
        }
        
        public string payBookGoldByMember(string message) {
            return base.Channel.payBookGoldByMember(message);
        }
        
        public string payBookGoldByMemberNew(string message) {
            return base.Channel.payBookGoldByMemberNew(message);
        }
        
        public string setRoomStates(string message) {
            return base.Channel.setRoomStates(message);
        }
        
        public string payThirdParty(string message) {
            return base.Channel.payThirdParty(message);
        }
        
        public string queryGuestByIn(string message) {
            return base.Channel.queryGuestByIn(message);
        }
        
        public string refundThirdParty(string message) {
            return base.Channel.refundThirdParty(message);
        }
        
        public string cancelThirdParty(string message) {
            return base.Channel.cancelThirdParty(message);
        }
        
        public string SetMemberMoneyWechat(string message) {
            return base.Channel.SetMemberMoneyWechat(message);
        }
        
        public string GetRoomPlanPriceSpecial(string message) {
            return base.Channel.GetRoomPlanPriceSpecial(message);
        }
        
        public string GetRoomTypePlanPriceSpecial(string message) {
            return base.Channel.GetRoomTypePlanPriceSpecial(message);
        }
        
        public string GetRoomPlanByHour(string message) {
            return base.Channel.GetRoomPlanByHour(message);
        }
        
        public string GetRoomTypePlanPriceByHour(string message) {
            return base.Channel.GetRoomTypePlanPriceByHour(message);
        }
    }
}
