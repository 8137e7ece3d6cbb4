-- The rows that stp_GetPeriodicMarketMovementData answers; safe to load again.
CREATE TABLE IF NOT EXISTS PeriodicMarketMovementData (
    Id serial PRIMARY KEY,
    Token integer NOT NULL,
    MarketSegmentId integer NOT NULL,
    TimeInterval integer NOT NULL,
    sTitle text,
    sSizePosInfo text,
    sURL text
);

CREATE OR REPLACE FUNCTION stp_GetPeriodicMarketMovementData(Token integer, MarketSegmentId integer, TimeInterval integer)
RETURNS TABLE ("sTitle" text, "sSizePosInfo" text, "sURL" text)
LANGUAGE sql STABLE AS $$
    SELECT sTitle, sSizePosInfo, sURL FROM PeriodicMarketMovementData
    WHERE Token = $1 AND MarketSegmentId = $2 AND TimeInterval = $3
    ORDER BY Id;
$$;
