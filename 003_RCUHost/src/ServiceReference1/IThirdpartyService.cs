namespace RCUHost.ServiceReference1 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference1.IThirdpartyService")]
    public interface IThirdpartyService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetRoomPriceByLadder", ReplyAction="http://tempuri.org/IThirdpartyService/GetRoomPriceByLadderResponse")]
        string GetRoomPriceByLadder(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/setTogetherByRoom", ReplyAction="http://tempuri.org/IThirdpartyService/setTogetherByRoomResponse")]
        string setTogetherByRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/setGift", ReplyAction="http://tempuri.org/IThirdpartyService/setGiftResponse")]
        string setGift(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/createBooksByMoreRoomtype", ReplyAction="http://tempuri.org/IThirdpartyService/createBooksByMoreRoomtypeResponse")]
        string createBooksByMoreRoomtype(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/modifyBookByMoreRoomtype", ReplyAction="http://tempuri.org/IThirdpartyService/modifyBookByMoreRoomtypeResponse")]
        string modifyBookByMoreRoomtype(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/checkRoom", ReplyAction="http://tempuri.org/IThirdpartyService/checkRoomResponse")]
        string checkRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/ThirdPay", ReplyAction="http://tempuri.org/IThirdpartyService/ThirdPayResponse")]
        string ThirdPay(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/ThirdReturn", ReplyAction="http://tempuri.org/IThirdpartyService/ThirdReturnResponse")]
        string ThirdReturn(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetOrderBylock", ReplyAction="http://tempuri.org/IThirdpartyService/GetOrderBylockResponse")]
        string GetOrderBylock(string message);

        //同步房态信息
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/syncRoomInfo", ReplyAction="http://tempuri.org/IThirdpartyService/syncRoomInfoResponse")]
        ResponseBySyncRoomInfo syncRoomInfo(string lastTime, string startIndex, string size);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/generateComprechensiveReports", ReplyAction="http://tempuri.org/IThirdpartyService/generateComprechensiveReportsResponse")]
        string generateComprechensiveReports(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/LockRoom", ReplyAction="http://tempuri.org/IThirdpartyService/LockRoomResponse")]
        string LockRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/OpenLockRoom", ReplyAction="http://tempuri.org/IThirdpartyService/OpenLockRoomResponse")]
        string OpenLockRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetRoomServiceState", ReplyAction="http://tempuri.org/IThirdpartyService/GetRoomServiceStateResponse")]
        string GetRoomServiceState(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetBreakFastNum", ReplyAction="http://tempuri.org/IThirdpartyService/GetBreakFastNumResponse")]
        string GetBreakFastNum(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetHistoryOrderReceivables", ReplyAction="http://tempuri.org/IThirdpartyService/GetHistoryOrderReceivablesResponse")]
        string GetHistoryOrderReceivables(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/BusinessByDay", ReplyAction="http://tempuri.org/IThirdpartyService/BusinessByDayResponse")]
        string BusinessByDay(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/PoliceByCheckInRoom", ReplyAction="http://tempuri.org/IThirdpartyService/PoliceByCheckInRoomResponse")]
        string PoliceByCheckInRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/PoliceByCheckOutRoom", ReplyAction="http://tempuri.org/IThirdpartyService/PoliceByCheckOutRoomResponse")]
        string PoliceByCheckOutRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/CheckOutByroomByCardNum", ReplyAction="http://tempuri.org/IThirdpartyService/CheckOutByroomByCardNumResponse")]
        string CheckOutByroomByCardNum(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetUnit", ReplyAction="http://tempuri.org/IThirdpartyService/SetUnitResponse")]
        string SetUnit(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetUsableRoom", ReplyAction="http://tempuri.org/IThirdpartyService/GetUsableRoomResponse")]
        string GetUsableRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/ThirdComprechensiveReports", ReplyAction="http://tempuri.org/IThirdpartyService/ThirdComprechensiveReportsResponse")]
        string ThirdComprechensiveReports(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetInfoByRoomNo", ReplyAction="http://tempuri.org/IThirdpartyService/GetInfoByRoomNoResponse")]
        string GetInfoByRoomNo(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/DeleteGuestByRoom", ReplyAction="http://tempuri.org/IThirdpartyService/DeleteGuestByRoomResponse")]
        string DeleteGuestByRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetReserveInfo", ReplyAction="http://tempuri.org/IThirdpartyService/GetReserveInfoResponse")]
        string GetReserveInfo(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetBuildingInfo", ReplyAction="http://tempuri.org/IThirdpartyService/GetBuildingInfoResponse")]
        string GetBuildingInfo(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/getMemberCoupon", ReplyAction="http://tempuri.org/IThirdpartyService/getMemberCouponResponse")]
        string getMemberCoupon(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/getCouponVerifyPara", ReplyAction="http://tempuri.org/IThirdpartyService/getCouponVerifyParaResponse")]
        string getCouponVerifyPara(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/EditGuestInfo", ReplyAction="http://tempuri.org/IThirdpartyService/EditGuestInfoResponse")]
        string EditGuestInfo(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/ThirdActiveMember", ReplyAction="http://tempuri.org/IThirdpartyService/ThirdActiveMemberResponse")]
        string ThirdActiveMember(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetMemberByCard", ReplyAction="http://tempuri.org/IThirdpartyService/GetMemberByCardResponse")]
        string GetMemberByCard(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetHotelUsableRoomCount", ReplyAction="http://tempuri.org/IThirdpartyService/GetHotelUsableRoomCountResponse")]
        string GetHotelUsableRoomCount(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/ARInvoice", ReplyAction="http://tempuri.org/IThirdpartyService/ARInvoiceResponse")]
        string ARInvoice(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/ARReceipt", ReplyAction="http://tempuri.org/IThirdpartyService/ARReceiptResponse")]
        string ARReceipt(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GLJournal", ReplyAction="http://tempuri.org/IThirdpartyService/GLJournalResponse")]
        string GLJournal(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/JBSupplier", ReplyAction="http://tempuri.org/IThirdpartyService/JBSupplierResponse")]
        string JBSupplier(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/AppendReserve", ReplyAction="http://tempuri.org/IThirdpartyService/AppendReserveResponse")]
        string AppendReserve(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/AddMultibatchOrder", ReplyAction="http://tempuri.org/IThirdpartyService/AddMultibatchOrderResponse")]
        string AddMultibatchOrder(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetStayInOrders", ReplyAction="http://tempuri.org/IThirdpartyService/GetStayInOrdersResponse")]
        string GetStayInOrders(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetMemberUpgrade", ReplyAction="http://tempuri.org/IThirdpartyService/SetMemberUpgradeResponse")]
        string SetMemberUpgrade(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetUpgradeRules", ReplyAction="http://tempuri.org/IThirdpartyService/GetUpgradeRulesResponse")]
        string GetUpgradeRules(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetRechargeRules", ReplyAction="http://tempuri.org/IThirdpartyService/GetRechargeRulesResponse")]
        string GetRechargeRules(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetUsableRoomCount", ReplyAction="http://tempuri.org/IThirdpartyService/GetUsableRoomCountResponse")]
        string GetUsableRoomCount(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/QueryUOrderAcc", ReplyAction="http://tempuri.org/IThirdpartyService/QueryUOrderAccResponse")]
        string QueryUOrderAcc(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/QueryUOrderAccNew", ReplyAction="http://tempuri.org/IThirdpartyService/QueryUOrderAccNewResponse")]
        string QueryUOrderAccNew(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetOrder", ReplyAction="http://tempuri.org/IThirdpartyService/GetOrderResponse")]
        string GetOrder(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetOrderNew", ReplyAction="http://tempuri.org/IThirdpartyService/GetOrderNewResponse")]
        string GetOrderNew(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/InsertMemberGuest", ReplyAction="http://tempuri.org/IThirdpartyService/InsertMemberGuestResponse")]
        string InsertMemberGuest(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetMember", ReplyAction="http://tempuri.org/IThirdpartyService/GetMemberResponse")]
        string GetMember(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetMemberType", ReplyAction="http://tempuri.org/IThirdpartyService/GetMemberTypeResponse")]
        string GetMemberType(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetMemberMoney", ReplyAction="http://tempuri.org/IThirdpartyService/SetMemberMoneyResponse")]
        string SetMemberMoney(string money);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetExchange", ReplyAction="http://tempuri.org/IThirdpartyService/SetExchangeResponse")]
        string SetExchange(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetActive", ReplyAction="http://tempuri.org/IThirdpartyService/SetActiveResponse")]
        string SetActive(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetMemberCoustomer", ReplyAction="http://tempuri.org/IThirdpartyService/SetMemberCoustomerResponse")]
        string SetMemberCoustomer(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetExchangeMemberCardNo", ReplyAction="http://tempuri.org/IThirdpartyService/SetExchangeMemberCardNoResponse")]
        string SetExchangeMemberCardNo(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetExchangeMemberCancel", ReplyAction="http://tempuri.org/IThirdpartyService/SetExchangeMemberCancelResponse")]
        string SetExchangeMemberCancel(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetExchangeMemberPassword", ReplyAction="http://tempuri.org/IThirdpartyService/SetExchangeMemberPasswordResponse")]
        string SetExchangeMemberPassword(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetUnitPotoCol", ReplyAction="http://tempuri.org/IThirdpartyService/SetUnitPotoColResponse")]
        string SetUnitPotoCol(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetUnitCollection", ReplyAction="http://tempuri.org/IThirdpartyService/SetUnitCollectionResponse")]
        string SetUnitCollection(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetUnitAccount", ReplyAction="http://tempuri.org/IThirdpartyService/GetUnitAccountResponse")]
        string GetUnitAccount(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetUnitAccount", ReplyAction="http://tempuri.org/IThirdpartyService/SetUnitAccountResponse")]
        string SetUnitAccount(string dcmessage, string jsmessage);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetHotelCodeInfo", ReplyAction="http://tempuri.org/IThirdpartyService/GetHotelCodeInfoResponse")]
        string GetHotelCodeInfo(string hotelname);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GethHotelcodeNew", ReplyAction="http://tempuri.org/IThirdpartyService/GethHotelcodeNewResponse")]
        string GethHotelcodeNew(string hotelname);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GethHotelcode", ReplyAction="http://tempuri.org/IThirdpartyService/GethHotelcodeResponse")]
        string GethHotelcode(string hotelname);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/Setaccounts", ReplyAction="http://tempuri.org/IThirdpartyService/SetaccountsResponse")]
        string Setaccounts(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetMediPotolCol", ReplyAction="http://tempuri.org/IThirdpartyService/SetMediPotolColResponse")]
        string SetMediPotolCol(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/Getstandard", ReplyAction="http://tempuri.org/IThirdpartyService/GetstandardResponse")]
        string Getstandard(string hotelcode);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetAccountsYue", ReplyAction="http://tempuri.org/IThirdpartyService/GetAccountsYueResponse")]
        string GetAccountsYue(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetUnitPotoCol", ReplyAction="http://tempuri.org/IThirdpartyService/GetUnitPotoColResponse")]
        string GetUnitPotoCol(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetMediPotoCol", ReplyAction="http://tempuri.org/IThirdpartyService/GetMediPotoColResponse")]
        string GetMediPotoCol(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetUnitMdiAccounts", ReplyAction="http://tempuri.org/IThirdpartyService/SetUnitMdiAccountsResponse")]
        string SetUnitMdiAccounts(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SendDesindOutRoom", ReplyAction="http://tempuri.org/IThirdpartyService/SendDesindOutRoomResponse")]
        string SendDesindOutRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SendProocessByRoom", ReplyAction="http://tempuri.org/IThirdpartyService/SendProocessByRoomResponse")]
        string SendProocessByRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetStateByRoom", ReplyAction="http://tempuri.org/IThirdpartyService/GetStateByRoomResponse")]
        string GetStateByRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetStateByRoomNew", ReplyAction="http://tempuri.org/IThirdpartyService/GetStateByRoomNewResponse")]
        string GetStateByRoomNew(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetReserve", ReplyAction="http://tempuri.org/IThirdpartyService/GetReserveResponse")]
        string GetReserve(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetRoomType", ReplyAction="http://tempuri.org/IThirdpartyService/GetRoomTypeResponse")]
        string GetRoomType(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetRoomPrice", ReplyAction="http://tempuri.org/IThirdpartyService/GetRoomPriceResponse")]
        string GetRoomPrice(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/CheckInRoom", ReplyAction="http://tempuri.org/IThirdpartyService/CheckInRoomResponse")]
        string CheckInRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/CheckInRoomNew", ReplyAction="http://tempuri.org/IThirdpartyService/CheckInRoomNewResponse")]
        string CheckInRoomNew(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/CheckInRoomNewByCardNum", ReplyAction="http://tempuri.org/IThirdpartyService/CheckInRoomNewByCardNumResponse")]
        string CheckInRoomNewByCardNum(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/AgainCheckInroom", ReplyAction="http://tempuri.org/IThirdpartyService/AgainCheckInroomResponse")]
        string AgainCheckInroom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/AgainCheckInroomNew", ReplyAction="http://tempuri.org/IThirdpartyService/AgainCheckInroomNewResponse")]
        string AgainCheckInroomNew(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SaveOutByroom", ReplyAction="http://tempuri.org/IThirdpartyService/SaveOutByroomResponse")]
        string SaveOutByroom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SaveOutByroomByCardNum", ReplyAction="http://tempuri.org/IThirdpartyService/SaveOutByroomByCardNumResponse")]
        string SaveOutByroomByCardNum(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetLeavemessage", ReplyAction="http://tempuri.org/IThirdpartyService/GetLeavemessageResponse")]
        string GetLeavemessage(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetMemberType", ReplyAction="http://tempuri.org/IThirdpartyService/SetMemberTypeResponse")]
        string SetMemberType(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/ThirdSetMemberGuest", ReplyAction="http://tempuri.org/IThirdpartyService/ThirdSetMemberGuestResponse")]
        string ThirdSetMemberGuest(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/getRoomStatus", ReplyAction="http://tempuri.org/IThirdpartyService/getRoomStatusResponse")]
        string getRoomStatus(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/getRoomStatusNew", ReplyAction="http://tempuri.org/IThirdpartyService/getRoomStatusNewResponse")]
        string getRoomStatusNew(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/payBookGold", ReplyAction="http://tempuri.org/IThirdpartyService/payBookGoldResponse")]
        string payBookGold(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/checkMemberWx", ReplyAction="http://tempuri.org/IThirdpartyService/checkMemberWxResponse")]
        string checkMemberWx(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/checkMember", ReplyAction="http://tempuri.org/IThirdpartyService/checkMemberResponse")]
        string checkMember(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/getOrderInfo", ReplyAction="http://tempuri.org/IThirdpartyService/getOrderInfoResponse")]
        string getOrderInfo(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/getBottomPrice", ReplyAction="http://tempuri.org/IThirdpartyService/getBottomPriceResponse")]
        string getBottomPrice(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/getBottomPriceByMemberType", ReplyAction="http://tempuri.org/IThirdpartyService/getBottomPriceByMemberTypeResponse")]
        string getBottomPriceByMemberType(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/createBookrq", ReplyAction="http://tempuri.org/IThirdpartyService/createBookrqResponse")]
        string createBookrq(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/UpdateMemberGuest", ReplyAction="http://tempuri.org/IThirdpartyService/UpdateMemberGuestResponse")]
        string UpdateMemberGuest(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/CancelBookrq", ReplyAction="http://tempuri.org/IThirdpartyService/CancelBookrqResponse")]
        string CancelBookrq(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/setReserveroom", ReplyAction="http://tempuri.org/IThirdpartyService/setReserveroomResponse")]
        string setReserveroom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/reserveCheckInRoom", ReplyAction="http://tempuri.org/IThirdpartyService/reserveCheckInRoomResponse")]
        string reserveCheckInRoom(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/reserveCheckInRoomNew", ReplyAction="http://tempuri.org/IThirdpartyService/reserveCheckInRoomNewResponse")]
        string reserveCheckInRoomNew(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/reserveCheckInRoomNewByCardNum", ReplyAction="http://tempuri.org/IThirdpartyService/reserveCheckInRoomNewByCardNumResponse")]
        string reserveCheckInRoomNewByCardNum(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetSpacialPlanpriceCode", ReplyAction="http://tempuri.org/IThirdpartyService/GetSpacialPlanpriceCodeResponse")]
        string GetSpacialPlanpriceCode(string hotelcode);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetSpacialPlanpriceCodeNew", ReplyAction="http://tempuri.org/IThirdpartyService/GetSpacialPlanpriceCodeNewResponse")]
        string GetSpacialPlanpriceCodeNew(string hotelcode);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetZcodePlanPriceCode", ReplyAction="http://tempuri.org/IThirdpartyService/GetZcodePlanPriceCodeResponse")]
        string GetZcodePlanPriceCode(string hotelcode);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetZcodePlanPriceCodeNew", ReplyAction="http://tempuri.org/IThirdpartyService/GetZcodePlanPriceCodeNewResponse")]
        string GetZcodePlanPriceCodeNew(string hotelcode);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/IsExistsAccounts", ReplyAction="http://tempuri.org/IThirdpartyService/IsExistsAccountsResponse")]
        bool IsExistsAccounts(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetHistoryOrder", ReplyAction="http://tempuri.org/IThirdpartyService/GetHistoryOrderResponse")]
        string GetHistoryOrder(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SendIdentificatioinByCard", ReplyAction="http://tempuri.org/IThirdpartyService/SendIdentificatioinByCardResponse")]
        string SendIdentificatioinByCard(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetMemberStoreActive", ReplyAction="http://tempuri.org/IThirdpartyService/GetMemberStoreActiveResponse")]
        string GetMemberStoreActive(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SendtateByCard", ReplyAction="http://tempuri.org/IThirdpartyService/SendtateByCardResponse")]
        string SendtateByCard(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetMemberCoustomerNew", ReplyAction="http://tempuri.org/IThirdpartyService/SetMemberCoustomerNewResponse")]
        string SetMemberCoustomerNew(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/createGuest", ReplyAction="http://tempuri.org/IThirdpartyService/createGuestResponse")]
        string createGuest(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/selectGuest", ReplyAction="http://tempuri.org/IThirdpartyService/selectGuestResponse")]
        string selectGuest(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/sendService", ReplyAction="http://tempuri.org/IThirdpartyService/sendServiceResponse")]
        string sendService(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/payBookGoldByMember", ReplyAction="http://tempuri.org/IThirdpartyService/payBookGoldByMemberResponse")]
        string payBookGoldByMember(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/payBookGoldByMemberNew", ReplyAction="http://tempuri.org/IThirdpartyService/payBookGoldByMemberNewResponse")]
        string payBookGoldByMemberNew(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/setRoomStates", ReplyAction="http://tempuri.org/IThirdpartyService/setRoomStatesResponse")]
        string setRoomStates(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/payThirdParty", ReplyAction="http://tempuri.org/IThirdpartyService/payThirdPartyResponse")]
        string payThirdParty(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/queryGuestByIn", ReplyAction="http://tempuri.org/IThirdpartyService/queryGuestByInResponse")]
        string queryGuestByIn(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/refundThirdParty", ReplyAction="http://tempuri.org/IThirdpartyService/refundThirdPartyResponse")]
        string refundThirdParty(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/cancelThirdParty", ReplyAction="http://tempuri.org/IThirdpartyService/cancelThirdPartyResponse")]
        string cancelThirdParty(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/SetMemberMoneyWechat", ReplyAction="http://tempuri.org/IThirdpartyService/SetMemberMoneyWechatResponse")]
        string SetMemberMoneyWechat(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetRoomPlanPriceSpecial", ReplyAction="http://tempuri.org/IThirdpartyService/GetRoomPlanPriceSpecialResponse")]
        string GetRoomPlanPriceSpecial(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetRoomTypePlanPriceSpecial", ReplyAction="http://tempuri.org/IThirdpartyService/GetRoomTypePlanPriceSpecialResponse")]
        string GetRoomTypePlanPriceSpecial(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetRoomPlanByHour", ReplyAction="http://tempuri.org/IThirdpartyService/GetRoomPlanByHourResponse")]
        string GetRoomPlanByHour(string message);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IThirdpartyService/GetRoomTypePlanPriceByHour", ReplyAction="http://tempuri.org/IThirdpartyService/GetRoomTypePlanPriceByHourResponse")]
        string GetRoomTypePlanPriceByHour(string message);
    }
}
